#define DEBUG


#if DEBUG
#endif

public enum TargetType
{
	Time,
	Turn,
	Score,

	Jelly,
	JellyStars,

	Locks,

	Ice,
	Popcorn,
	Watermelon,
	Blackberry,

	RedCandy,
	GreenCandy,
	BlueCandy,
	PurpleCandy,
	YellowCandy,
	OrangeCandy,

	Twist,
	Bear,
	Jocker,

	TwistTwist,
	TwistJocker,
	TwistBear,
	BearBear,
	BearJocker,
	JockerJocker,
}
