/// <summary>
/// Reads and sets single bytes of an int, with position 0 being the lowest eight bits; PackBytes
/// with 1, 2, 3, 4 yields 0x04030201.
/// </summary>
public static class ByteTools
{
    public static byte GetNthByte(this int number, int position)
    {
        return (byte) ( (number >> (8 * position)) & 0xFF );
    }

    public static int PackNthByte(this int initial,byte data,int position)
    {
        return initial | ( (0xFF & data)  << (8 * position));
    }

    public static int PackBytes(this int initial,byte c1,byte c2,byte c3,byte c4)
    {

        return (0xFF & c4) << 24 | (0xFF & c3) << 16 | (0xFF & c2) << 8 | 0xFF & c1;

    }
}
