using System.Collections.Generic;

namespace ReaderUtils
{
    public static class Globals
    {
        /// <summary>
        /// Set while the program exits, so each FormMain closes without a prompt and saves itself
        /// into instances.
        /// </summary>
        public static bool exit = false;
        public static List<Instance> instances = new List<Instance>();
    }
}
