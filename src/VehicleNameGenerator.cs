/// <summary>
/// Makes boat names counting up from 1: "Boat 1", "Boat 2" and so on, with no reset.
/// </summary>
public class VehicleNameGenerator
{
    public static class Boat
    {
        private static int counter;

        public static string Generate()
        {
            counter++;
            return "Boat " + counter;
        }
    }
}
