namespace RalbeTra.Fonts
{
    public static class FontIcons
    {
        /// <summary>
        /// Written as a literal character instead of an escape, so this value depends on the source
        /// file keeping its encoding. The same holds for Ticket, Calendar and TrashCanOutline.
        /// </summary>
        public const string WifiStrengthOffOutline = "來";
        public const string Close = "\uF15A";
        public const string Clock = "\uF150";
        public const string Info = "\uF2FD";
        public const string Ticket = "裸";
        public const string Search = "\uF349";
        public const string MapMarker = "\uF7D8";
        public const string Cart = "\uF110";
        public const string PlusCircleOutline = "\uF419";
        public const string MinusCircleOutline = "\uF377";
        public const string Shopping = "\uF49A";
        public const string Calendar = "ףּ";
        public const string Share = "\uF497";

        /*Social icons*/
        public const string Facebook = "\uF20D";
        public const string Twitter = "\uF545";
        public const string Instagram = "\uF2FE";
        public const string Youtube = "\uF5C3";
        public const string Email = "\uF1EE";
        public const string Web = "\uF59F";

        public const string Check = "\uF12C";
        public const string ArrowRight = "\uF054";

        public const string ArrowLeft = "\uF04D";

        public const string ChevronDown = "\uF140";

        public const string TrashCanOutline = "啕";

        public const string CreditCardMultiple = "\uF19C";

        public const string Menu = "\uF35C";

        public const string Success = "\uF5E0";
        public const string Error = "\uF159";
    }
}
