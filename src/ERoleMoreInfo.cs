// The name used outside UIRoleMoreInfo for its nested enum of pages.
global using ERoleMoreInfo = UIRoleMoreInfo.ERoleMoreInfo;
