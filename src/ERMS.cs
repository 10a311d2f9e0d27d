// Another name of the version state, RMSGlobal.EVersionState.
global using ERMS = RMSGlobal.EVersionState;
