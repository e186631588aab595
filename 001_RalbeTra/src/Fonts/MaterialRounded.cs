namespace RalbeTra.Fonts
{
    /// <summary>
    /// Glyphs of the rounded material icon set.
    /// </summary>
    public static class MaterialRounded
    {
        public const string Search = "\uF349";
    }
}
