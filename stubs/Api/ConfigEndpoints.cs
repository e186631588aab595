// Stand-in for the app's back-end server: IConfigApi, the list of institutions the app can serve
// (the "where are you from" list). Every institution is served by this one server.
using System.Linq;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;

namespace Api
{
    public static class ConfigEndpoints
    {
        public static void Map(WebApplication app, Store store)
        {
            // GET /config/list → [Institution]; colours are hex without '#'; Url is this server.
            app.MapGet("/config/list", (HttpContext ctx) =>
                Results.Json(store.Institutions.Select(i => new
                {
                    url = ctx.BaseUrl(),
                    apiKey = i.ApiKey,
                    name = i.Name,
                    themeName = i.ThemeName,
                    iconName = i.IconName,
                    trackingId = i.TrackingId,
                    shortDescription = i.ShortDescription,
                    background = i.Background,
                    buttonDisable = i.ButtonDisable,
                    buttonEnable = i.ButtonEnable,
                    buttonPressed = i.ButtonPressed,
                    buttonText = i.ButtonText,
                    primaryText = i.PrimaryText,
                    secondaryText = i.SecondaryText,
                    topBarBg = i.TopBarBg,
                    topBarText = i.TopBarText,
                    hideFromWayfList = i.HideFromWayfList,
                }).ToList()));
        }
    }
}
