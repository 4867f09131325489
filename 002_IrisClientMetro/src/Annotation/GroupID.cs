namespace IrisClientMetro.Annotation
{
    /// <summary>
    /// ImageButton group numbers of the shape submenus. The main toolbar's tools use 0, the
    /// first-level submenus 1, circle 20/201 and line 22/221; each shape keeps its own colour and
    /// style groups apart from these.
    /// </summary>
    public enum EnumGroupID
    {
        GROUPID_TEXT_COLOR = 2,
        GROUPID_RECT_COLOR = 21,
        GROUPID_RECT_THICKNESS = 211,
        GROUPID_PAINT_SHAPE = 24
    }

    public enum GroupType
    {
        GROUP_PEN = 23,
        GROUP_PEN_STYLE = 231
    }
}
