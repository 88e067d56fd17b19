/*
 * The engine's part of loading a level: makes the objects that each level's scene holds and wires
 * each script's fields as the scene does. Blank placeholders stand for art and sound.
 */
using System.Linq;
using UnityEngine;

public static class Level
{
    public static MainControl control;
    public static Car car;
    public static Collider carCollider;
    public static CameraSwingman cam;
    public static CameraSensor sensor;
    public static taillight lights;
    public static GameObject finish, fail, pickup;
    public static resetPoint[] resetPoints;

    public static Texture Art(string name) => new Texture { name = name };

    static GameObject Make(string name, string tag = "Untagged", GameObject parent = null, Vector3 at = default)
    {
        var o = new GameObject(name) { tag = tag };
        o.transform.parent = parent?.transform;
        o.transform.position = at;
        return o;
    }

    // DATA, which lives on from the first level.
    public static DATA Data()
    {
        var data = new GameObject("DATA");
        data.AddComponent<leadboltControl>();
        return data.AddComponent<DATA>();
    }

    // The first level: DATA and the start-up screen; and the builders of the levels it leads to.
    public static void StartUp()
    {
        Data();
        var load = new GameObject("gameload").AddComponent<gameload>();
        load.mySkin = new GUISkin();
        load.menuBGI = Art("background");
        Engine.RegisterLevel("menu", () =>
        {
            var music = new GameObject("music");
            music.AddComponent<AudioSource>();
            music.AddComponent<controlMusicMenu>();
        });
        Engine.RegisterLevel("levelload", () =>
        {
            var loading = new GameObject("levelload").AddComponent<levelload>();
            loading.mySkin = new GUISkin();
            loading.menuBGI = Art("background");
        });
        for (int n = 1; n <= 15; n++)
        {
            int number = n;
            Engine.RegisterLevel("level" + n, () => Build(number, "race"));
        }
    }

    public static void Build(int number, string levelType)
    {
        var cameraObject = Make("Main Camera", at: new Vector3(0, 1, -3));
        cameraObject.AddComponent<Camera>();
        cam = cameraObject.AddComponent<CameraSwingman>();
        cam.distance = 1;
        cam.height = 0.3f;
        sensor = Make("camCheck").AddComponent<CameraSensor>();
        sensor.camScript = cam;

        var carObject = Make("car", "CAR", at: new Vector3(0, 0.5f, 0));
        carObject.AddComponent<Rigidbody>();
        carObject.AddComponent<AudioSource>();
        carCollider = carObject.AddComponent<Collider>();
        var sounds = carObject.AddComponent<SoundEffects>();
        sounds.channel1 = Make("sound1", parent: carObject).AddComponent<AudioSource>();
        sounds.channel2 = Make("sound2", parent: carObject).AddComponent<AudioSource>();
        sounds.pickupClip = new AudioClip { name = "pickup" };
        sounds.thump = new AudioClip { name = "thump" };
        car = carObject.AddComponent<Car>();
        car.audioScript = sounds;
        car.audiosource = carObject.GetComponent<AudioSource>();
        WheelCollider Wheel(string name, float x, float z) =>
            Make(name, parent: carObject, at: new Vector3(x, 0.5f, z)).AddComponent<WheelCollider>();
        car.wfl = Wheel("wfl", -0.5f, 0.8f);
        car.wfr = Wheel("wfr", 0.5f, 0.8f);
        car.wrl = Wheel("wrl", -0.5f, -0.8f);
        car.wrr = Wheel("wrr", 0.5f, -0.8f);
        car.centerOfMass = Make("centerOfMass", parent: carObject, at: new Vector3(0, 0.3f, 0)).transform;
        Make("body", parent: carObject).AddComponent<MeshRenderer>();
        car.explosion = Make("explosion");
        cam.target = carObject.transform;

        Make("cshadow", parent: carObject);
        var lightsObject = Make("taillights", parent: carObject);
        lightsObject.AddComponent<MeshRenderer>();
        lights = lightsObject.AddComponent<taillight>();
        lights.carScript = car;
        lights.haloObjL = Make("haloL", parent: lightsObject);
        lights.haloObjR = Make("haloR", parent: lightsObject);
        lights.matOn = new Material { name = "on" };
        lights.matOff = new Material { name = "off" };

        resetPoints = Enumerable.Range(0, 2).Select(i =>
        {
            var point = Make("resetPoint" + i, "resetPoint", at: new Vector3(0, 0.5f, 20 * i));
            point.AddComponent<Collider>();
            var script = point.AddComponent<resetPoint>();
            script.num = i;
            return script;
        }).ToArray();
        car.resetPoint = resetPoints.Select(r => r.transform).ToArray();
        pickup = Make("speed", "puSpeed", at: new Vector3(0, 0.5f, 10));
        pickup.AddComponent<Collider>();
        pickup.AddComponent<pickup>();
        fail = Make("wall", "FAIL", at: new Vector3(0, 0.5f, 30));
        fail.AddComponent<Collider>();

        control = Make("GENERAL").AddComponent<MainControl>();
        control.level = number;
        control.levelType = levelType;
        control.carScript = car;
        (control.timeBoard, control.playBtn, control.closeBtn, control.replayBtn, control.nextBtn, control.resetBtn) =
            (Art("timeBoard"), Art("play"), Art("close"), Art("replay"), Art("next"), Art("reset"));
        var finishScript = (finish = Make("Finish", at: new Vector3(0, 0.5f, 40))).AddComponent<Finish>();
        finish.AddComponent<Collider>();
        finishScript.carScript = car;
        finishScript.controlScript = control;
    }
}
