// Another name of EMailState, the state of a letter.
global using ELetterState = EMailState;
