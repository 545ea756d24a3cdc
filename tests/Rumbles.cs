using System.Collections;
using System.Reflection;

// The force feedback manager's running ramps are static and outlive EngineHost.Reset: a test that reads
// the pad starts, as a program does, with none running.
static class Rumbles
{
    public static void StopAll()
    {
        ((IList)typeof(LPForceFeedbackManager).GetField("activeMotorInfos", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Clear();
    }
}
