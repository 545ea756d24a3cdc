/// <summary>
/// Which motors a force feedback request drives. LPForceFeedbackManager.BeginForceFeedback handles
/// the first seven; the names the gameplay scripts use are the same motor sets under other names.
/// The left main motor is the heavy, low frequency one and the right main the light, high
/// frequency one.
/// </summary>
public enum LPForceFeedbackType
{
    LeftMainMotor,
    RightMainMotor,
    BothMainMotors,
    LeftTrigger,
    RightTrigger,
    AllMotors,
    AllMotorsHalfTriggers,

    // Rumbles of the whole pad body.
    MainMotors = BothMainMotors,
    CameraShake = BothMainMotors,
    Rumble = BothMainMotors,
    Tremble = BothMainMotors,
    SmallEarthquake = BothMainMotors,
    Linear = BothMainMotors,
    Constant = BothMainMotors,
    Space = BothMainMotors,
    HARD_LAND = BothMainMotors,
    FILE_TEXTURE = BothMainMotors,
    RadioButtonActivate = BothMainMotors,

    Heavy = LeftMainMotor,
    LPFORCEFEEDBACK_MOTOR_RIGHT_HIGH_FREQUENCY = RightMainMotor,

    // Felt in the triggers as well.
    FFTrigger_Custom = AllMotors,
    kLPFFT_ExplosionNearby = AllMotorsHalfTriggers,
}
