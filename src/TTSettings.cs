namespace TeletextMeddler
{
    public static class TTSettings
    {
        public static bool DuplicateOverwrite = false;
        public static bool DiscardEmptyPackets = false;
        public static bool ReCalculateParity = false;
        public static bool ForceHamming = false;
#if DEBUG
        public static bool Debug = true;
#else
        public static bool Debug = false;
#endif
        public static bool Nag = false;
        public static bool Graphics = true;
        public static bool Control = false;
        public static ClipBehaviour ClipboardBehaviour = ClipBehaviour.External;
    }
}
