/*
 * Holds compile-time constants for a 9-by-9 board and for the timings of candy moves, spawns,
 * removals, boosters, crystals, gums and cannons; nothing here computes or changes at runtime.
 * Because every member is const, the compiler copies each value into the code that reads it, so
 * any change applies only after that code is rebuilt.
 */
using UnityEngine;

public static class FieldSettings
{
	/// <summary>
	/// Width and Height are both 9, which gives 81 cells per board.
	/// </summary>
	public const int Width = 9;
	public const int Height = 9;
	public const float BonusTimeFactorPerLoose = 0.01F;
	/// <summary>
	/// This maximum equals twenty steps of BonusTimeFactorPerLoose, since 20 × 0.01 = 0.2.
	/// </summary>
	public const float MaxBonusTimeFactor = 0.2F;

	/// <summary>
	/// Declared as int, unlike the float timing values around it.
	/// </summary>
	public const int  CheckCombinationsTimeout         = 5;
	public const float BonusWinTwistForSeconds         = 5;
	public const float OneCellMovingTime	            = 0.06F;
	public const float SwitchingCandiesTime			 	= 0.18F;
	public const float SwitchCandiesDeltaScale		 	= 0.5F;
	public const float AggregateCandiesTime			 	= 0.35F;
	public const float RemoveCandiesTime   			 	= 0.15F;
	public const float SpawnCandiesTime    			 	= 0.5F;
	public const float FallCandiesDelay                 = 0.04F;
	public const float SpawnNewCandiesTimeout  		 	= 0.4F;
	public const float FallNewCandiesDelay              = 0.15F;
	public const float CrossExplosionEffectTime		    = 0.5F;
	public const float CrossExplosionCellPercent		= 0.4F;
	public const float CandiesBounceTime				= 0.2F;
	public const float CandiesBounceDY					= 0.09F;
	public const float RemoveCandiesOnRandomizingTime = 0.12F;
	public const float RandomizeCandyDelay            = 0.01F;
	/// <summary>
	/// Set to zero, unlike the other timeouts in this class.
	/// </summary>
	public const float RandomizeSpawnCandiesTimeout   = 0.00F;
	public const float CellsScoreDelay                = 0.30F;
	public const float SpawnEndingSpecialCandiesTimeout = 0.30F;

    public const float TwistRemovingTimeout = 0.25F;
    public const float TwistRemovingDelay   = 0.05F;

    public const float CrossTwistBlowTime         = 0.40F;               
    public const float CrossTwistRemovingDelay    = 0.06F;

	// jocker
	public const float JockerSeriasRemoveDelay          = 0.1F;
	public const float JockerRainbowAnimationTime       = 0.2F;
	public const float JockerRainbowAnimationEndTimeout = 0.1F;
	public const float JockerRemoveTimeout              = 0.25F;
	public const float JockerStartRainbowsTimeout       = 0.25F;

	// boosters
	public const float MixerChangeCandyTimeout = 1.2F;
	public const float ManipulatorGrabAnimationTimeout = 0.5F;
	public const float ManipulatorPerSecondMovingSpeed = 15.0F;

	public const  float HintScale        = 1.2F;
	public const  float HintScaleTime    = 0.45F;
	public const float StartMixingTimeout = 0.75F;

	public const  float WrongGameTime     = 5.0F;
	/// <summary>
	/// These two share the value 5.0 with BonusWinTwistForSeconds.
	/// </summary>
	public const  float TimeFromBonus     = 5.0F;
	public const  float BlinkBonusTimeBoosterOnTimeLeft = 15.0F;

	public const float BlinkBonusMovesBoosterOnMovesLeft = 5.0F;

	// special candy
	public const  float SpecialCandiesRowActivationTimeout = 0.05F;

	// crystals
	public const  float CrystalStrikeTimeout = 0.33F;
	public const  float CrystalStrikeTime = 0.15F;

	// gums
	public const  float GumRemoveTimeout = 0.33F;

	// canon
	public const  float CannonRotationSpeed        = 0.35F;
	public const  float CannonBaseStrikeTime       = 0.04F;
	/// <summary>
	/// 360 degrees is one full turn.
	/// </summary>
	public const  float CannonShellRotationAngle   = 360.0F;
	public const  float CannonStrikeTimeout = 0.6F;
}
