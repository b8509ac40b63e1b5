using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts the player afresh on a newly loaded Arena.</summary>
public abstract class ArenaTest
{
    protected ArenaTest()
    {
        Player.Reset();
        PhotonNetwork.isMasterClient = true;
        Arena.Register();
        SceneManager.LoadScene("Arena");
        Player.Frame();
    }

    protected static GameObject Find(string name) => Player.Find(name);
    protected static T Get<T>(string name) where T : class => Find(name).GetComponent<T>();
    protected static void Press(string name) => Get<Button>(name).onClick.Invoke();
    protected static void Near(Vector3 expected, Vector3 actual) => Assert.True(Vector3.Distance(expected, actual) < 0.01f, actual + " is not " + expected);

    protected static void Mouse(Vector3 world) => Input.mousePosition = Camera.main.WorldToScreenPoint(world);

    /// <summary>A minion made as the nexus makes it, with one waypoint where it stands.</summary>
    protected static battle_unit Spawn(string prefab, Vector3 position)
    {
        var go = PhotonNetwork.Instantiate(prefab, position, Quaternion.identity, 0);
        go.GetComponent<minion>().target_positions = new[] { position };
        go.GetComponent<minion>().target_objects = new GameObject[1];
        return go.GetComponent<battle_unit>();
    }

    protected static float Bar(Component unit) => unit.transform.FindChild("healthbar").FindChild("Image").GetComponent<Image>().fillAmount;
}
