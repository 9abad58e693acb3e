/*
 * Forwards speed test options and the result callback to the shared NetSpeedTest instance.
 */
using UnityEngine;

namespace WelroRo.NetSpeedTestTools
{
    public class NetSpeedTestWrapper
    {
        public void RunSpeedTest(NetSpeedTestOptions options, SpeedTestResult result)
        {
            NetSpeedTest.Instance.StartTest(options, result);
        }
    }
}
