// Another name of EReward, the kind of a mission's reward.
global using EMissionWard = EReward;
