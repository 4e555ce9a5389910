namespace ITestAnythingLib
{
    /// <summary>
    /// The harness's view of an instrument tester. TestPS200CM implements it; nothing calls
    /// through it in this source, so it declares no member.
    /// </summary>
    public interface ITestAnything
    {
    }
}
