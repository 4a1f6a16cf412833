namespace BravoVel
{
    public class Tutorial
    {
        /// <summary>
        /// One step of the tutorial, named like "2A" or "C43".
        /// </summary>
        public class Module
        {
            public string Name { get; private set; }

            public Module(string name)
            {
                Name = name;
            }
        }
    }
}
