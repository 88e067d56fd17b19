/*
 * Builds small scenes from bare GameObjects and checks the per-frame results of touch controls,
 * camera, physics, wheels and several small behaviours. Make creates, optionally parents, places
 * and equips each object, and Near compares vectors after easing and rotation. Each test sets its
 * inputs, runs Engine.Frame one or more times and asserts positions, angles, flags or playback.
 * The expected values are fixed numbers, so changing a speed or easing factor in the game changes
 * them.
 */
using UnityEngine;
using Xunit;

public class PartsTests : GameTest
{
    /// <summary>
    /// Parent is set before the world-space position, so a parented object still ends up exactly at
    /// the given point, and a null parent leaves it at the root.
    /// </summary>
    static T Make<T>(string name, Vector3 at = default, GameObject parent = null) where T : Component
    {
        var thing = new GameObject(name);
        thing.transform.parent = parent?.transform;
        thing.transform.position = at;
        return thing.AddComponent<T>();
    }

    static void Near(Vector3 expected, Vector3 actual)
    {
        // Each axis is compared rounded to three decimal places, which absorbs float error.
        Assert.Equal(expected.x, actual.x, 3);
        Assert.Equal(expected.y, actual.y, 3);
        Assert.Equal(expected.z, actual.z, 3);
    }

    [Fact]
    public void TouchButtonsDriveTheCarAndOppositesCancel()
    {
        StartLevel();
        DATA.optSteerPos = 1;
        GUITexture Button<T>() where T : MonoBehaviour
        {
            var texture = Make<GUITexture>(typeof(T).Name);
            texture.gameObject.AddComponent<T>();
            return texture;
        }
        var detect = Make<TouchDetect>("touch");
        (detect.gui_up, detect.gui_down, detect.gui_left, detect.gui_right) = (Button<GUIup>(), Button<GUIdown>(), Button<GUIleft>(), Button<GUIright>());
        detect.gui_brake = Make<GUITexture>("brake");
        detect.carScript = Car;
        Engine.Frame();
        // With optSteerPos 1, up and down are stacked at x 10 (y 110 and 10) and left and right
        // sit at x 580 and 690, with left starting disabled.
        Assert.Equal(new Rect(10, 110, 100, 100), detect.gui_up.pixelInset);
        Assert.Equal(new Rect(10, 10, 100, 100), detect.gui_down.pixelInset);
        Assert.Equal((new Rect(580, 10, 100, 100), false), (detect.gui_left.pixelInset, detect.gui_left.enabled));
        Assert.Equal(new Rect(690, 10, 100, 100), detect.gui_right.pixelInset);
        // (50,150) lies inside the up rect (x 10–110, y 110–210) and (700,50) inside the right
        // rect (x 690–790, y 10–110), so forward and turn-right are expected.
        Input.touches = new[] { new Touch { position = new Vector2(50, 150) }, new Touch { position = new Vector2(700, 50) } };
        Engine.Frame();
        Assert.Equal((true, false, true, false), (Car.FW, Car.BW, Car.TR, Car.TL));
        // (50,50) falls in the down rect, so up and down pressed together both clear, and the
        // Ended touch no longer holds right.
        Input.touches = new[] { new Touch { position = new Vector2(50, 150) }, new Touch { position = new Vector2(50, 50) },
                                new Touch { position = new Vector2(700, 50), phase = TouchPhase.Ended } };
        Engine.Frame();
        Assert.Equal((false, false, false), (Car.FW, Car.BW, Car.TR));
    }

    /// <summary>
    /// Width 400 with steerPos 1 puts up at (10,110), and width 800 with steerPos 0 puts it at
    /// (290,-120).
    /// </summary>
    [Theory]
    [InlineData(400, 1, 10, 110)]
    [InlineData(800, 0, 290, -120)]
    public void TouchButtonsPlaceByScreenAndSide(int width, int steerPos, float x, float y)
    {
        Screen.width = width;
        DATA.optSteerPos = steerPos;
        var up = Make<GUITexture>("up");
        up.gameObject.AddComponent<GUIup>();
        Engine.Frame();
        Assert.Equal((x, y), (up.pixelInset.x, up.pixelInset.y));
    }

    [Fact]
    public void SwingmanFollowsEasingYawAndHeightAndRises()
    {
        var target = new GameObject("target").transform;
        var cam = Make<CameraSwingman>("cam", new Vector3(0, 5, -10));
        (cam.target, cam.distance, cam.height) = (target, 2, 1);
        // From (0,5,-10) one frame sets z to exactly -distance, while height eases only 0.16 of
        // the way from 5 toward 1, giving 4.84.
        Engine.Frame();
        Near(new Vector3(0, 4.84f, -2), cam.transform.position);
        target.rotation = Quaternion.Euler(0, 90, 0);
        Engine.Frame();
        // A target yaw of 90 moves the camera yaw by 5.4 in one frame, 6 percent of the gap.
        Assert.Equal(5.4f, cam.transform.eulerAngles.y, 2);
        cam.tempRise = true;
        // With tempRise set, fifty frames are expected to lift height from 1 to about 3.
        Engine.Frame(50);
        Assert.InRange(cam.height, 3f, 3.05f);
    }

    [Fact]
    public void SensorMovesTheCameraTowardItsTargets()
    {
        var cam = Make<CameraSwingman>("cam");
        (cam.height, cam.distance) = (0.3f, 1);
        var sensor = Make<CameraSensor>("sensor");
        sensor.camScript = cam;
        Engine.Frame();
        Enter(sensor, Thing("resetPoint"));
        // After a resetPoint object enters, the targets equal the camera's own 0.3 and 1.
        Assert.Equal((0.3f, 1f), (sensor.targetHeight, sensor.targetDistance));
        Enter(sensor, Thing("Untagged"));
        Engine.Frame(10);
        // Another object sets targets 1.2 and 0.05, and ten frames move the camera 0.1 toward
        // each, to 0.4 and 0.9.
        Assert.Equal((1.2f, 0.05f), (sensor.targetHeight, sensor.targetDistance));
        Assert.Equal(0.4f, cam.height, 4);
        Assert.Equal(0.9f, cam.distance, 4);
        // OnTriggerExit is sent directly, and the targets go back to 0.3 and 1.
        sensor.gameObject.SendMessage("OnTriggerExit", Thing("wall").GetComponent<Collider>());
        Assert.Equal((0.3f, 1f), (sensor.targetHeight, sensor.targetDistance));
    }

    [Fact]
    public void AntiRollBarLiftsTheMoreCompressedSide()
    {
        var bar = Make<AR_bar>("body", new Vector3(0, 0.5f, 0));
        bar.gameObject.AddComponent<Rigidbody>();
        bar.WheelL = Make<WheelCollider>("wl", new Vector3(-0.5f, 0.5f, 0), bar.gameObject);
        bar.WheelR = Make<WheelCollider>("wr", new Vector3(0.5f, 0.55f, 0), bar.gameObject);
        // The right wheel sits 0.05 higher; the body is expected to get no linear velocity but -50
        // angular velocity about z.
        Engine.Frame();
        Near(Vector3.zero, bar.rigidbody.velocity);
        Near(new Vector3(0, 0, -50), bar.rigidbody.angularVelocity);
    }

    [Fact]
    public void WheelMeshSpinsSteersAndSitsOnTheGround()
    {
        var wheel = Make<WheelCollider>("collider", new Vector3(0, 0.5f, 0));
        (wheel.radius, wheel.rpm, wheel.steerAngle) = (0.3f, 100, 10);
        var mesh = Make<Wheel_animate>("mesh");
        mesh.CCollider = wheel;
        Engine.Frame();
        // With rpm 100 and steer 10, one frame rolls the mesh 12 degrees about x and yaws it 10.
        Near(new Vector3(12, 10, 0), mesh.transform.eulerAngles);
        Near(new Vector3(0, 0.4f, 0), mesh.transform.position);
        wheel.transform.position = new Vector3(0, 0.35f, 0);
        Engine.Frame();
        // A collider at 0.5 puts the mesh at 0.4, but one at 0.35 puts it at 0.3, so the mesh does
        // not track the collider one-for-one.
        Near(new Vector3(0, 0.3f, 0), mesh.transform.position);
    }

    [Fact]
    public void ObliqueNearClipsAtThePlane()
    {
        var oblique = Make<ObliqueNear>("camera", new Vector3(0, 2, 0));
        var camera = oblique.gameObject.AddComponent<Camera>();
        oblique.plane = new GameObject("plane").transform;
        oblique.plane.position = new Vector3(0, 0.5f, 0);
        Engine.Frame();
        foreach (var point in new[] { new Vector3(0, 0.5f, 5), new Vector3(1, 0.5f, 8) })
        {
            Vector3 p = camera.worldToCameraMatrix.MultiplyPoint(point);
            Vector4 clip = camera.projectionMatrix * new Vector4(p.x, p.y, p.z, 1);
            // In Unity's OpenGL-style projection, clip z/w of -1 is the near plane, so points at
            // the plane's height y 0.5 must lie exactly on it.
            Assert.Equal(-1, clip.z / clip.w, 3);
        }
    }

    [Fact]
    public void SmallBehavioursTurnSpinAndFollow()
    {
        Make<Camera>("Main Camera", new Vector3(0, 0, -10));
        var pointer = Make<arrow>("arrow");
        pointer.finish = new GameObject("finish").transform;
        pointer.finish.position = new Vector3(10, 0, 0);
        var facing = Make<pickup>("pickup");
        var fan = Make<Fan>("fan");
        fan.speed = 90;
        var follow = Make<FollowTransform>("follow");
        (follow.targetTransform, follow.faceForward) = (pointer.finish, true);
        pointer.finish.rotation = Quaternion.Euler(0, 90, 0);
        // The arrow must face the finish at (10,0,0), the pickup must face -z toward the camera at
        // z -10, and the follower must copy the finish's position and 90-degree yaw.
        Engine.Frame();
        Near(new Vector3(1, 0, 0), pointer.transform.forward);
        Near(-Vector3.forward, facing.transform.forward);
        // Fan speed 90 gives 1.8 degrees about z after one frame.
        Assert.Equal(1.8f, fan.transform.eulerAngles.z, 3);
        Near(new Vector3(10, 0, 0), follow.transform.position);
        Near(new Vector3(1, 0, 0), follow.transform.forward);
    }

    [Fact]
    public void SmallBehavioursPlaySounds()
    {
        DATA.optMusicOn = true;
        var music = Make<AudioSource>("music");
        music.gameObject.AddComponent<controlMusic>();
        var thud = Make<AudioSource>("crate");
        thud.gameObject.AddComponent<collisionSound>();
        var effects = Make<SoundEffects>("effects");
        (effects.channel1, effects.channel2) = (Make<AudioSource>("c1"), Make<AudioSource>("c2"));
        effects.thump = new AudioClip();
        Engine.Frame();
        thud.gameObject.SendMessage("OnCollisionEnter", new Collision());
        // The thump lands on channel2, while with isCrashed set playPickup leaves channel1 silent.
        effects.playThump();
        Assert.True(music.isPlaying && thud.isPlaying && effects.channel2.isPlaying);
        Assert.Equal(effects.thump, effects.channel2.clip);
        effects.isCrashed = true;
        effects.playPickup();
        Assert.False(effects.channel1.isPlaying);

        DATA.optMusicOn = false;
        var menuMusic = Make<AudioSource>("menu");
        var menu = menuMusic.gameObject.AddComponent<controlMusicMenu>();
        Engine.Frame();
        // With music off, the menu music stays silent on start, yet playMusic and stopMusic still
        // work when called.
        Assert.False(menuMusic.isPlaying);
        menu.playMusic();
        Assert.True(menuMusic.isPlaying);
        menu.stopMusic();
        Assert.False(menuMusic.isPlaying);
    }
}
