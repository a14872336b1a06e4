public enum ChestType
{
    None,
    Silver,
    Golden
}
