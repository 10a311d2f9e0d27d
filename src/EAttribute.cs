// Another name of EAdvAttribute, the slots of BattleAttribute.AdvAttrs.
global using EAttribute = EAdvAttribute;
