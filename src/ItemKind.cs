// Another name of EItem, the kind of an item.
global using ItemKind = EItem;
