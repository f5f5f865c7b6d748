namespace CaptureModule.Interfaces
{
    /// <summary>
    /// A source of live captures that the capture module can be handed, such as an adapter
    /// driver. Handlers are exported under their own contract name.
    /// </summary>
    public interface ICaptureHandler
    {
    }
}
