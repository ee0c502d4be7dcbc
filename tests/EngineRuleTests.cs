using System;
using System.Collections;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>The engine rules the jobs rest on, in the stand-in.</summary>
public class EngineRuleTests
{
    public class Probe : MonoBehaviour
    {
        public GameObject inside;
        public GameObject outside;
        public RecItem data = new RecItem();
        public int awakes, enables, disables, ticks, messages;
        private int hidden = 7;
        public int Hidden { get { return hidden; } set { hidden = value; } }
        void Awake() { awakes++; }
        void OnEnable() { enables++; }
        void OnDisable() { disables++; }
        void Secret(int n) { messages += n; }
        public IEnumerator Tick() { while (true) { yield return new WaitForSeconds(1); ticks++; } }
    }

    static void Frames(float seconds) { for (int i = 0; i < Math.Round(seconds * 30); i++) Engine.Frame(1f / 30); }

    static Probe Fresh()
    {
        Engine.Reset();
        return new GameObject("probe", typeof(Probe)).GetComponent<Probe>();
    }

    [Fact]
    public void LifeCycleFollowsActivationAndDestruction()
    {
        Probe p = Fresh();
        Assert.Equal(new[] { 1, 1 }, new[] { p.awakes, p.enables });
        p.StartCoroutine(p.Tick());
        Frames(2.1f);
        Assert.Equal(2, p.ticks);
        p.gameObject.SetActive(false);
        Frames(2);
        Assert.Equal(2, p.ticks);
        p.gameObject.SetActive(true);
        Assert.Equal(new[] { 1, 2, 1 }, new[] { p.awakes, p.enables, p.disables });
        GameObject sleeper = new GameObject("sleeper");
        sleeper.SetActive(false);
        Probe late = sleeper.AddComponent<Probe>();
        Assert.Equal(0, late.awakes);
        sleeper.SetActive(true);
        Assert.Equal(1, late.awakes);
        UnityEngine.Object.Destroy(p.gameObject);
        Assert.False(p == null);
        Engine.Frame(1f / 30);
        Assert.True(p == null);
        Assert.True(p.gameObject == null);
    }

    [Fact]
    public void ScaledTimeStallsWaitsAndFixedSteps()
    {
        Probe p = Fresh();
        p.StartCoroutine(p.Tick());
        Time.timeScale = 0;
        Frames(3);
        Assert.Equal(0, p.ticks);
        Assert.Equal(3, Time.realtimeSinceStartup, 1);
        Time.timeScale = 0.5f;
        Frames(2.1f);
        Assert.Equal(1, p.ticks);
        Assert.Equal(1.05f, Time.fixedTime, 1);
    }

    [Fact]
    public void InstantiatePointsInnerReferencesAtTheCopies()
    {
        Probe p = Fresh();
        p.inside = new GameObject("child");
        p.inside.transform.SetParent(p.transform, false);
        p.outside = new GameObject("other");
        p.data.itemNum = 3;
        p.Hidden = 9;
        Probe copy = UnityEngine.Object.Instantiate(p);
        Assert.Equal("probe(Clone)", copy.name);
        Assert.Equal(copy.transform, copy.inside.transform.parent);
        Assert.Same(p.outside, copy.outside);
        Assert.NotSame(p.data, copy.data);
        Assert.Equal(3, copy.data.itemNum);
        Assert.Equal(7, copy.Hidden);
        Assert.Equal(p.awakes + 1, copy.awakes);
    }

    [Fact]
    public void MessagesReachPrivateMethodsAndAMissingReceiverIsAnError()
    {
        Probe p = Fresh();
        p.gameObject.SendMessage("Secret", 4);
        Assert.Equal(4, p.messages);
        StringWriter errors = new StringWriter();
        TextWriter old = Console.Error;
        Console.SetError(errors);
        try { p.gameObject.SendMessage("Nobody"); }
        finally { Console.SetError(old); }
        Assert.Contains("Nobody", errors.ToString());
    }

    [Fact]
    public void RotationsFollowTheEnginesConventions()
    {
        Assert.Equal(Vector3.down, Quaternion.Euler(90, 0, 0) * Vector3.forward);
        Assert.Equal(Vector3.right, Quaternion.Euler(0, 90, 0) * Vector3.forward);
        Assert.Equal(Vector3.up, Quaternion.Euler(0, 0, 90) * Vector3.right);
        Assert.Equal(new Vector3(30, 200, 10), Quaternion.Euler(30, 200, 10).eulerAngles);
        Assert.Equal(new Vector3(0, 270, 0), Quaternion.LookRotation(-Vector3.right).eulerAngles);
        Assert.Equal(new Vector3(0, 0, 0), Quaternion.Euler(10, 20, 30) * Quaternion.Inverse(Quaternion.Euler(10, 20, 30)) * Vector3.zero);
    }

    [Fact]
    public void RaysSkipTheColliderTheyStartInAndTriggersReportEnterAndExit()
    {
        Fresh();
        BoxCollider wall = new GameObject("wall", typeof(BoxCollider)).GetComponent<BoxCollider>();
        wall.transform.position = new Vector3(0, 0, 5);
        RaycastHit hit;
        Assert.True(Physics.Raycast(Vector3.zero, Vector3.forward, out hit, 10));
        Assert.Equal(4.5f, hit.distance, 3);
        Assert.False(Physics.Raycast(new Vector3(0, 0, 5), Vector3.forward, out hit, 10));
        Assert.False(Physics.Raycast(Vector3.zero, Vector3.forward, out hit, 4));
        wall.gameObject.layer = 9;
        Assert.False(Physics.Raycast(Vector3.zero, Vector3.forward, out hit, 10, ~(1 << 9)));
        wall.isTrigger = true;
        Assert.False(Physics.Raycast(Vector3.zero, Vector3.forward, out hit, 10, -1, QueryTriggerInteraction.Ignore));

        Probe body = new GameObject("body", typeof(BoxCollider), typeof(Rigidbody), typeof(Probe)).GetComponent<Probe>();
        body.GetComponent<Rigidbody>().isKinematic = true;
        TriggerLog log = wall.gameObject.AddComponent<TriggerLog>();
        Frames(0.1f);
        body.transform.position = new Vector3(0, 0, 5);
        Frames(0.1f);
        body.transform.position = Vector3.zero;
        Frames(0.1f);
        Assert.Equal("Enter body,Stay body,Exit body", string.Join(",", log.events.ToArray()).Replace(",Stay body,Stay body", ",Stay body"));
    }

    public class TriggerLog : MonoBehaviour
    {
        public System.Collections.Generic.List<string> events = new System.Collections.Generic.List<string>();
        void OnTriggerEnter(Collider c) { events.Add("Enter " + c.name); }
        void OnTriggerStay(Collider c) { if (events[events.Count - 1] != "Stay " + c.name) events.Add("Stay " + c.name); }
        void OnTriggerExit(Collider c) { events.Add("Exit " + c.name); }
    }

    [Fact]
    public void PreferencesKeepTheirKindAndJsonRoundTrips()
    {
        string file = Path.GetTempFileName();
        try
        {
            PlayerPrefs.Load(file + ".missing");
            PlayerPrefs.SetFloat("f", 2);
            PlayerPrefs.SetInt("i", 3);
            Assert.Equal(0, PlayerPrefs.GetInt("f"));
            Assert.Equal(7, PlayerPrefs.GetInt("none", 7));
            PlayerPrefs.Save();
            PlayerPrefs.Load(file + ".missing");
            Assert.Equal(2f, PlayerPrefs.GetFloat("f"));
            Assert.Equal(3, PlayerPrefs.GetInt("i"));
        }
        finally { File.Delete(file + ".missing"); File.Delete(file); }

        PlayerProfile saved = ScriptableObject.CreateInstance<PlayerProfile>();
        saved.Init(0.5f, 0.25f, 0.75f, 1234, 2);
        saved.savedPosition = new Vector3(1, 2, 3);
        PlayerProfile loaded = ScriptableObject.CreateInstance<PlayerProfile>();
        JsonUtility.FromJsonOverwrite(JsonUtility.ToJson(saved), loaded);
        Assert.Equal(new object[] { 0.5f, 0.25f, 0.75f, 1234, new Vector3(1, 2, 3) }, new object[] { loaded.hp, loaded.energy, loaded.food, loaded.gold, loaded.savedPosition });
        Assert.Throws<ArgumentException>(() => JsonUtility.FromJsonOverwrite("", loaded));
    }
}
