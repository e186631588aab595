namespace RalbeTra.Fonts
{
    /// <summary>
    /// Glyphs of the icon font used on the society page.
    /// </summary>
    public static class ThemifyIcons
    {
        public const string IosShareOutline = "\uF497";
        public const string Globe = "\uF59F";
        public const string Email = "\uF1EE";
        public const string ThumbUp = "\uF513";
        public const string Sms = "\uF369";
        public const string Instagram = "\uF2FE";
        public const string Youtube = "\uF5C3";
    }
}
