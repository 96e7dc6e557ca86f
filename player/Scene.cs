// The scene that the Unity editor would have saved, built in code with blank placeholders for the
// art: a camera, the object with StartAll and its prefabs (level, cannon, ghost, ball, fragment,
// blast), and the services client with the settings that the server stand-in's seed expects. The
// player and the tests both build it here.
using UnityEngine;

public static class Scene
{
    /// <summary>Empties the engine and builds the game's scene; returns the StartAll component.</summary>
    public static StartAll Build(bool withClient)
    {
        Host.Reset();

        GameObject camera = new GameObject("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.transform.position = new Vector3(30f, 3f, 2f);
        camera.transform.rotation = Quaternion.LookRotation(-Vector3.right);

        Transform blast = Host.Prefab("Poks").transform;
        blast.gameObject.AddComponent<AjastettuDestroy>().timeOut = 1f;

        GameObject fragment = Host.Prefab("Frag");
        fragment.tag = "Frag";
        fragment.AddComponent<Rigidbody>();
        Trigger(fragment, 0.1f);
        fragment.AddComponent<FragHit>();
        fragment.AddComponent<AjastettuDestroy>().timeOut = 3f;

        GameObject ball = Host.Prefab("CannonBall");
        ball.tag = "CannonBall";
        ball.AddComponent<Rigidbody>();
        Trigger(ball, 0.25f);
        ball.AddComponent<FragHit>();
        Tuhoaminenjafragmentit breakUp = ball.AddComponent<Tuhoaminenjafragmentit>();
        breakUp.pfFragment = fragment.transform;
        breakUp.pfPoks = blast;

        GameObject cannon = Host.Prefab("Cannon");
        cannon.tag = "CannonTag";
        CannonControll control = cannon.AddComponent<CannonControll>();
        control.pfCannonBall = ball.transform;
        control.CannonPowerMain = 80;
        cannon.AddComponent<LookAtMouseCursor>();
        Child(cannon, "BulletSpawn", new Vector3(0f, 0f, 1.5f));
        Child(cannon, "Spring", new Vector3(0f, 0f, 1.65f)).AddComponent<SpringControll>();

        GameObject level = Host.Prefab("Level");
        level.tag = "Leveli";
        Child(level, "CannonSpawn", Vector3.zero);
        GameObject floor = Child(level, "Floor", new Vector3(0f, -1.25f, 0f));
        floor.tag = "Wall";
        floor.AddComponent<BoxCollider>().size = new Vector3(10f, 0.5f, 400f);
        Vector3[] targets = { new Vector3(0f, 4.15f, 7.3f), new Vector3(0f, 2.15f, 12.3f), new Vector3(0f, 0.15f, 16.3f) };
        for (int i = 0; i < targets.Length; i++)
        {
            GameObject target = Child(level, "Kohde" + (i + 1), targets[i]);
            target.tag = "Kohde";
            target.AddComponent<RotateKohde>();
            target.AddComponent<BoxCollider>().size = Vector3.one * 1.2f;
        }

        GameObject game = new GameObject("StartAll");
        StartAll startAll = game.AddComponent<StartAll>();
        startAll.pfCannon = cannon.transform;
        startAll.pfGhost = Host.Prefab("Ghost").transform;
        foreach (var field in typeof(StartAll).GetFields())
            if (field.Name.StartsWith("pfLevel") && int.Parse(field.Name.Substring(7)) <= StartAll.LevelCount)
                field.SetValue(startAll, level.transform);
        if (withClient) Client();
        return startAll;
    }

    /// <summary>
    /// The services client as the editor runs it: the game's version id and secret key, and the
    /// stack user whose session the editor fetches.
    /// </summary>
    public static drClient Client()
    {
        Application.platform = RuntimePlatform.WindowsEditor;
        GameObject go = new GameObject("drClient");
        go.SetActive(false);
        drClient client = go.AddComponent<drClient>();
        client._versionId = 1001;
        client._secretKey = "cannon-secret";
        client._stackUsername = "tester";
        client._stackPassword = "cannon-pass";
        client._verboseOutputInConsole = true;
        client._verboseOutputInDebugLog = true;
        go.SetActive(true);
        return client;
    }

    static void Trigger(GameObject go, float radius)
    {
        SphereCollider collider = go.AddComponent<SphereCollider>();
        collider.radius = radius;
        collider.isTrigger = true;
    }

    static GameObject Child(GameObject parent, string name, Vector3 localPosition)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.transform.localPosition = localPosition;
        return child;
    }
}
