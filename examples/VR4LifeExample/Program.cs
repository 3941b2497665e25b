namespace VR4LifeExample
{
    // The host application's part and no more: it initializes the plug-in, which hands the
    // host's script engine (here the ManagedServices stand-in, which prints it) its menu script.
    public static class Program
    {
        public static void Main()
        {
            VR4LifeConnector.VR4LifeMenuLoader.Initialize();
        }
    }
}
