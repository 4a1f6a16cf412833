/// <summary>
/// A petri dish symptom, known by the id read from the symptom data.
/// </summary>
public class PetriDishSymptom
{
    public string id;
}
