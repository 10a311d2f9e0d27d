/// <summary>
/// Only two distinct values exist, Hero 0 and Npc 1, and every other member aliases one of them.
/// </summary>
public enum EModelKind
{
    Hero = 0,
    Npc = 1,
    Normal = Hero,
    Player = Hero,
    Monster = Npc,
}
