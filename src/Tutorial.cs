namespace BravoVel
{
    public class Tutorial
    {
        /// <summary>
        /// One step of the tutorial, named like "2A" or "C43", in a section such as "Free Play".
        /// </summary>
        public class Module
        {
            public string Name { get; private set; }

            public string Section { get; private set; }

            public Module(string name, string section)
            {
                Name = name;
                Section = section;
            }
        }
    }
}
