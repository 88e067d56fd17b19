/*
 * Starts level 1 in play, sets the car's inputs or state, runs engine frames and checks what the
 * Car script writes to wheel torques, brakes, grip, steering, engine sound and taillights. The
 * wheel colliders do not simulate, so speed is set by writing a rear wheel's rpm, and pickups and
 * pads arrive as trigger messages through Enter.
 */
using UnityEngine;
using Xunit;

public class CarTests : GameTest
{
    /// <summary>
    /// Turns a speed into the rear wheel rpm that gives it: rpm times 0.188 times 3.14 times 60
    /// over 1000 is the speed, so a speed of 5 needs an rpm of about 141.2.
    /// </summary>
    const float RpmPerSpeed = 1 / (0.188f * 3.14f * 60 / 1000);

    [Fact]
    public void GasDrivesTheWheelsUntilTheLevelStops()
    {
        StartLevel();
        Input.SetAxis("Gas", 1);
        Engine.Frame();
        Assert.Equal((30f, 0f, false), (Car.wrl.motorTorque, Car.wfl.brakeTorque, Car.brakesOn));
        MainControl.END = true;
        Engine.Frame();
        Assert.Equal((0f, true), (Car.wrl.motorTorque, Car.brakesOn));
    }

    /// <summary>
    /// Each row gives a pedal, a speed, extra speed, then the expected rear-left motor and brake
    /// torque; at 21 the gas gives no torque, but 2 of extra speed lets it push again.
    /// </summary>
    [Theory]
    [InlineData("Gas", 21f, 0f, 0f, 0f)]   // at top speed
    [InlineData("Gas", 21f, 2f, 30f, 0f)]  // extra speed raises it
    [InlineData("Gas", -5f, 0f, 0f, 50f)]  // going backwards: brake
    [InlineData("Brake", 0f, 0f, -30f, 0f)]
    [InlineData("Brake", 5f, 0f, 0f, 50f)] // going forwards: brake
    [InlineData("Brake", -21f, 0f, 0f, 0f)]
    public void SpeedLimitsAndBraking(string pedal, float speed, float extraSpeed, float motor, float brake)
    {
        StartLevel();
        Car.extraSpeed = extraSpeed;
        Car.wrl.rpm = speed * RpmPerSpeed;
        Input.SetAxis(pedal, 1);
        Engine.Frame();
        Assert.Equal((motor, brake, brake > 0), (Car.wrl.motorTorque, Car.wrl.brakeTorque, Car.brakesOn));
    }

    [Theory]
    [InlineData(0f, false, 1f)]
    [InlineData(4f, false, 0.5657143f)]
    [InlineData(10f, false, 0.24f)]
    [InlineData(10f, true, 0.024f)]
    public void GripFallsWithSpeedAndOnIce(float velocity, bool onIce, float stiffness)
    {
        StartLevel();
        Car.onIce = onIce;
        Car.rigidbody.velocity = new Vector3(0, 0, velocity);
        Engine.Frame();
        Assert.Equal(stiffness, Car.wrr.forwardFriction.stiffness, 5);
        // In every row sideways grip is the forward figure over 1.5, and ice leaves a tenth of the
        // dry grip at a speed of 10.
        Assert.Equal(stiffness / 1.5f, Car.wfl.sidewaysFriction.stiffness, 5);
    }

    [Fact]
    public void ButtonSteeringTurnsUpToItsLimitAndReturns()
    {
        StartLevel();
        DATA.optControlType = 0;
        Car.TR = true;
        Engine.Frame();
        Assert.Equal(2, Car.wfl.steerAngle);
        // Twenty more frames hold the angle at 22; after release, nine frames bring it down to 4
        // and two more to 0 on both front wheels.
        Engine.Frame(20);
        Assert.Equal(22, Car.wfl.steerAngle);
        Car.TR = false;
        Engine.Frame(9);
        Assert.Equal(4, Car.wfl.steerAngle);
        Engine.Frame(2);
        Assert.Equal((0f, 0f), (Car.wfl.steerAngle, Car.wfr.steerAngle));
    }

    [Theory]
    [InlineData(0.3f, 9.6f)]
    [InlineData(0.5f, 21f)]
    [InlineData(-0.5f, -21f)]
    [InlineData(0.05f, 0f)]
    public void TiltSteering(float tilt, float angle)
    {
        StartLevel();
        Input.acceleration = new Vector3(tilt, 0, 0);
        // Both wheels start at 5, so matching rows show the tilt sets the angle rather than adding
        // to it; a tilt of 0.05 gives 0.
        Car.wfl.steerAngle = Car.wfr.steerAngle = 5;
        Engine.Frame();
        Assert.Equal(angle, Car.wfl.steerAngle, 4);
        Assert.Equal(angle, Car.wfr.steerAngle, 4);
    }

    [Theory]
    [InlineData(0f, 0f, 0.6f)]
    [InlineData(5f, 0.3f, 0.7777778f)]
    [InlineData(-5f, 0.3f, 0.7777778f)]
    [InlineData(14f, 0.3f, 1f)]
    public void EngineSoundFollowsSpeed(float speed, float volume, float pitch)
    {
        StartLevel();
        Car.wrl.rpm = speed * RpmPerSpeed;
        Engine.Frame();
        Assert.Equal(volume, Car.audiosource.volume, 4);
        Assert.Equal(pitch, Car.audiosource.pitch, 4);
    }

    [Fact]
    public void PickupsBoostAndStack()
    {
        StartLevel();
        Enter(Car, Thing("puBoost"));
        Engine.Frame();
        Assert.Equal((45, 25f, true), (Car.torque, Car.maxSpeed, Car.audioScript.channel1.isPlaying));
        Assert.False(GameObject.Find("puBoost"));
        // A boost still holds 45 after 121 frames and is over by 131, with torque and top speed
        // back at 30 and 20.
        Engine.Frame(120);
        Assert.Equal(45, Car.torque);
        Engine.Frame(10);
        Assert.Equal((30, 20f), (Car.torque, Car.maxSpeed));
        Enter(Car, Thing("puSpeed"));
        Enter(Car, Thing("puSpeed"));
        // Two speed pickups and one torque pickup give 1 of extra speed and 31 of motor torque
        // under gas.
        Enter(Car, Thing("puTorque"));
        Input.SetAxis("Gas", 1);
        Engine.Frame();
        Assert.Equal((1f, 31f), (Car.extraSpeed, Car.wrl.motorTorque));
    }

    [Fact]
    public void BoostPadsStayAndBoostsDoNotOverlap()
    {
        StartLevel();
        GameObject pad = Thing("pdBoost");
        Enter(Car, pad);
        // The pad stays in the scene, and entering it twice keeps 45 past the 131 frames that end
        // one boost, back to 30 by 255, so the second boost follows the first.
        Enter(Car, pad);
        Engine.Frame(130);
        Assert.True(GameObject.Find("pdBoost"));
        Assert.Equal(45, Car.torque);
        Engine.Frame(125);
        Assert.Equal(30, Car.torque);
    }

    [Fact]
    public void OnIceABoostEndsAtTheIceTorque()
    {
        StartLevel();
        Car.onIce = true;
        // Start runs again after onIce is set, and the boost then ends at a torque of 300 rather
        // than 30.
        Car.Start();
        Enter(Car, Thing("puBoost"));
        Engine.Frame(131);
        Assert.Equal(300, Car.torque);
    }

    [Fact]
    public void TaillightsShowWhileBraking()
    {
        StartLevel();
        Engine.Frame();
        Assert.Equal((false, "off"), (Level.lights.haloObjL.active, Level.lights.renderer.material.name));
        // The car has to be moving forward for the brake pedal to brake, as in the speed-limit
        // rows.
        Car.wrl.rpm = 5 * RpmPerSpeed;
        Input.SetAxis("Brake", 1);
        Engine.Frame();
        Assert.Equal((true, true, "on"), (Level.lights.haloObjL.active, Level.lights.haloObjR.active, Level.lights.renderer.material.name));
    }
}
