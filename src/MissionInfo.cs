/*
 * Pairs a mission type with a list of analysis IDs and a count.
 */
using System.Collections.Generic;

public class MissionInfo
{
    public MissionType type;
    public List<int> analysisIDList = new List<int>();
    public int counts;
}
