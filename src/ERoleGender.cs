// Another name of EGender.
global using ERoleGender = EGender;
