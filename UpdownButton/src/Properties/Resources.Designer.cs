namespace UpdownButton.Properties
{
    /// <summary>
    /// Strongly typed access to the arrow images of the up/down buttons (blank placeholders).
    /// </summary>
    internal class Resources
    {
        private static global::System.Resources.ResourceManager resourceMan;

        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (resourceMan == null)
                    resourceMan = new global::System.Resources.ResourceManager("UpdownButton.Properties.Resources", typeof(Resources).Assembly);
                return resourceMan;
            }
        }

        internal static global::System.Drawing.Bitmap FastDownArrow1
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("FastDownArrow1"); }
        }

        internal static global::System.Drawing.Bitmap DownArrow
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("DownArrow"); }
        }

        internal static global::System.Drawing.Bitmap FastUpArrow1
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("FastUpArrow1"); }
        }

        internal static global::System.Drawing.Bitmap UpArrow
        {
            get { return (global::System.Drawing.Bitmap)ResourceManager.GetObject("UpArrow"); }
        }
    }
}
