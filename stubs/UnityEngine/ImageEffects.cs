// Stand-in for the Standard Assets image effects that PerformanceTweaker switches off (plain behaviours, nothing drawn).
public class SSAOEffect : UnityEngine.MonoBehaviour { }
public class ColorCorrectionEffect : UnityEngine.MonoBehaviour { }
