using System.Collections.Generic;

public static class DateTableManager
{
    public static void InitDateTable(bool force = false)
    {
    }

    public static void WriteTablesMD5(Dictionary<string, string> md5)
    {
    }
}
