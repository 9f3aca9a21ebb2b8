// Plays the engine's part for the game's scripts on the Unity stand-in: builds each scene's objects
// in code when it loads, plays frames, and routes typed lines to the scripts' public methods as a
// button's click or a touch would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using FMODUnity;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
var prefabs = new Dictionary<string, GameObject>();
GameObject logic = null;

// Kept through every load: the menu music, the menus and the networking.
var music = Add<AudioSource>("Menu Music");
music.gameObject.AddComponent<MenuMusicSingleton>();
music.clip = new AudioClip { name = "KP_Music_Menutheme" };
music.Play();
var menu = Add<MenuManager>("Menu Manager");
menu.menuMusic = music.clip;
menu.deathMusic = new AudioClip { name = "KP_Music_Death" };
var network = Add<NetworkManager>("Network Manager").gameObject;
network.AddComponent<MyNetworkManager>();
network.AddComponent<HostClientPrep>();
foreach (var kept in Object.FindObjectsOfType<GameObject>())
{
    Object.DontDestroyOnLoad(kept);
}

SceneManager.sceneLoaded += scene =>
{
    if (scene.name == "Play")
    {
        // The last Play's GameLogic stays for the score screens until this one replaces it.
        Object.Destroy(logic);
        var gameLogic = Add<GameLogic>("Game Logic");
        gameLogic.offset_x = 100;
        logic = gameLogic.gameObject;
        Object.DontDestroyOnLoad(logic);
        var camera = Add<Camera>("Main Camera", "MainCamera");
        camera.transform.position = new Vector3(0, 0, -10);
        var spawner = camera.gameObject.AddComponent<EnemySpawner>();
        spawner.gameLogic = logic;
        spawner.opponentPrefabs = new[] { Prefab<Enemy>("Alien", "Opponent"), Prefab<Wall>("Wall", "Opponent") };
        Prefab<Enemy>("Pedo", "Pedo");
        var emitter = Add<StudioEventEmitter>("Game Music");
        emitter.Play();
        spawner.audioSource = emitter.gameObject;
        // Instantiated from an asset, so that ui is set before EventTrigger's Awake reads it.
        var touch = new GameObject("Touch Buttons", true);
        touch.AddComponent<EventTrigger>().ui = Add<UIManager>("UI").gameObject;
        Object.Instantiate(touch, new Vector3(), Quaternion.identity);
    }
    else if (scene.name == "UI - Game Over" || scene.name == "UI - Highscore")
    {
        var display = Add<HighScoreDisplayer>("High Score");
        display.scoreText = Add<Text>("Score Text");
        display.playerNameText = Add<Text>("Name Text");
        display.gameLogic = logic;
    }
};
SceneManager.LoadScene("UI - Main Menu");

string line;
while ((line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    try
    {
        if (words.Length == 0)
            continue;
        else if (words[0] == "run")
            Engine.Run(float.Parse(words[1]));
        else if (words[0] == "show")
            Show();
        else
            Call(words);
    }
    catch (Exception e)
    {
        Debug.LogException(e is TargetInvocationException ? e.InnerException : e);
    }
}

T Add<T>(string name, string tag = "Untagged") where T : Component, new()
{
    return new GameObject(name) { tag = tag }.AddComponent<T>();
}

GameObject Prefab<T>(string name, string tag) where T : Component, new()
{
    var prefab = prefabs[name] = new GameObject(name, true) { tag = tag };
    prefab.AddComponent<T>();
    return prefab;
}

// Calls a public method on the live component of that type, each argument converted to the
// parameter's type; a GameObject parameter takes the name of a prefab.
void Call(string[] words)
{
    var component = Object.FindObjectsOfType<Component>().FirstOrDefault(c => c.GetType().Name == words[0]);
    var method = component?.GetType().GetMethods().FirstOrDefault(m => m.Name == words.ElementAtOrDefault(1) && m.GetParameters().Length == words.Length - 2);
    if (method == null)
    {
        Console.WriteLine($"no live {words[0]} with a public method {words.ElementAtOrDefault(1)} of {words.Length - 2} arguments");
        return;
    }
    var args = method.GetParameters().Select((p, i) => p.ParameterType == typeof(GameObject) ? prefabs[words[i + 2]] : Convert.ChangeType(words[i + 2], p.ParameterType)).ToArray();
    var result = method.Invoke(component, args);
    if (method.ReturnType != typeof(void))
        Console.WriteLine(Format(result));
}

// Prints the scene and every live object with its components' fields, as an inspector would.
void Show()
{
    Console.WriteLine($"scene: {SceneManager.GetActiveScene().name}; server active: {NetworkServer.active}, client active: {NetworkClient.active}, ClientType: {PlayerPrefs.GetString("ClientType")}");
    foreach (var g in Object.FindObjectsOfType<GameObject>())
    {
        Console.WriteLine($"{g.name} [{g.tag}] {g.transform.position}");
        foreach (var c in g.GetComponents<Component>())
            Console.WriteLine($"  {c.GetType().Name}: {Fields(c)}");
    }
}

string Fields(object o)
{
    return string.Join(", ", o.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Select(f => $"{f.Name}={Format(f.GetValue(o))}"));
}

string Format(object v)
{
    if (v == null)
        return "null";
    if (v is Component c)
        return c.gameObject.name;
    if (v is Object o)
        return o.name;
    if (v is IEnumerable e && !(v is string))
        return "[" + string.Join(", ", e.Cast<object>().Select(Format)) + "]";
    if (v.GetType().GetMethod("ToString", Type.EmptyTypes).DeclaringType != typeof(object))
        return v.ToString();
    return "{" + Fields(v) + "}";
}
