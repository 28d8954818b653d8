// Stand-in for the Unity engine: Ping. The address the code names is mapped to this machine (HostMap,
// GAME_HOST_MAP), and pinged there on a background task; isDone flips on the frame loop.
using System;
using System.Threading.Tasks;

namespace UnityEngine
{
    public sealed class Ping
    {
        public Ping(string address)
        {
            this.ip = address;
            string host = new Uri(HostMap.Map("http://" + address + "/")).Host;
            Task.Run(async () =>
            {
                int ms = -1;
                try
                {
                    System.Net.NetworkInformation.PingReply r = await new System.Net.NetworkInformation.Ping().SendPingAsync(host, 2000);
                    if (r.Status == System.Net.NetworkInformation.IPStatus.Success) ms = (int)r.RoundtripTime;
                }
                catch (Exception) { }
                Engine.Post(() => { time = ms; isDone = true; });
            });
        }

        public string ip { get; private set; }
        public bool isDone { get; private set; }
        public int time { get; private set; } = -1;
    }
}
