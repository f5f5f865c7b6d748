namespace SharedVisualizationModule
{
    // The shapes of the types that DB_TextCapChangeTracker names. That file comes from an
    // obfuscator; its string holders are given no text here.

    internal enum Suspense
    {
    }

    internal class DB_TextCapObserver
    {
    }

    internal abstract class ChangeTracker
    {
        protected ChangeTracker(DB_TextCapObserver observer)
        {
        }

        public abstract Suspense NonceNapalm { get; }

        public virtual string BassboardDwelling => string.Empty;

        public virtual string PailHaircutCalyx => string.Empty;
    }

    internal static class UncutCassocks
    {
        internal static readonly string u0395 = string.Empty;
    }

    internal static class GummyLitany
    {
        internal static readonly string PurposeAtom = string.Empty;
    }
}
