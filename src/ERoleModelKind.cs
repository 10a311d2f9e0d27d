// Another name of EModelKind.
global using ERoleModelKind = EModelKind;
