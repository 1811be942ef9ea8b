// Stand-in for NGUI's NGUIText: the text printer. The game only names its alignments.
public static class NGUIText
{
    public enum Alignment
    {
        Center,
        Justified,
    }
}
