// Another name of EReward, the kind of a reward.
global using ERewardKind = EReward;
