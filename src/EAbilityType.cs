public enum EAbilityType
{
    none
}
