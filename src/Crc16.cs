namespace ES3002E
{
    /// <summary>
    /// Made by Serial_Process for each frame it finds; frames are checked by their fixed trailer.
    /// </summary>
    class Crc16
    {
    }
}
