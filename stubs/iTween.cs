// A small working replacement for the iTween plug-in (global namespace): each call adds a tween to the
// object that takes a position, rotation, scale or value from where it is to the target over "time"
// seconds, frame by frame, linearly; "looptype" pingPong goes back and forth.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeInOutQuad, easeInOutCubic }
    public enum LoopType { none, pingPong }

    string kind, onupdate;
    float time = 1f, elapsed, fromValue, toValue;
    bool local, pingPong, ints;
    Vector3 from, to;
    Quaternion fromRotation, toRotation;

    public static Hashtable Hash(params object[] args)
    {
        var h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    public static void MoveTo(GameObject target, Hashtable args) => Launch(target, "move", args);
    public static void RotateTo(GameObject target, Hashtable args) => Launch(target, "rotate", args);
    public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, "scale", args);
    public static void ScaleTo(GameObject target, Vector3 scale, float time) => Launch(target, "scale", Hash("scale", scale, "time", time));
    public static void LookTo(GameObject target, Vector3 looktarget, float time) => Launch(target, "look", Hash("looktarget", looktarget, "time", time));
    public static void ValueTo(GameObject target, Hashtable args) => Launch(target, "value", args);

    /// <summary>
    /// Keys such as easetype, delay and oncomplete are never read, so they have no effect here,
    /// unlike in iTween.
    /// </summary>
    static void Launch(GameObject target, string kind, Hashtable args)
    {
        iTween t = target.AddComponent<iTween>();
        Transform tr = target.transform;
        t.kind = kind;
        if (args["time"] != null) t.time = Convert.ToSingle(args["time"]);
        t.local = args["islocal"] is true;
        t.pingPong = args["looptype"] is LoopType.pingPong;
        switch (kind)
        {
            case "move":
                t.from = t.local ? tr.localPosition : tr.position;
                t.to = Replace(t.from, args);
                break;
            case "scale":
                t.from = tr.localScale;
                t.to = args["scale"] is Vector3 s ? s : Replace(t.from, args);
                break;
            // Rotation always uses world angles, even with islocal, whereas iTween rotates in
            // local space when islocal is set.
            case "rotate":
                t.fromRotation = tr.rotation;
                t.toRotation = Quaternion.Euler(Replace(tr.eulerAngles, args));
                break;
            case "look":
                t.fromRotation = tr.rotation;
                t.toRotation = Quaternion.LookRotation((Vector3)args["looktarget"] - tr.position);
                break;
            case "value":
                t.fromValue = Convert.ToSingle(args["from"]);
                t.toValue = Convert.ToSingle(args["to"]);
                t.ints = args["from"] is int && args["to"] is int;
                t.onupdate = (string)args["onupdate"];
                break;
        }
    }

    static Vector3 Replace(Vector3 v, Hashtable args) => new Vector3(
        args["x"] != null ? Convert.ToSingle(args["x"]) : v.x,
        args["y"] != null ? Convert.ToSingle(args["y"]) : v.y,
        args["z"] != null ? Convert.ToSingle(args["z"]) : v.z);

    void Update()
    {
        elapsed += Time.deltaTime;
        float p = elapsed / time;
        if (pingPong) p = 1 - Math.Abs(p % 2 - 1);
        else p = Mathf.Clamp01(p);
        switch (kind)
        {
            case "move":
                if (local) transform.localPosition = Vector3.Lerp(from, to, p);
                else transform.position = Vector3.Lerp(from, to, p);
                break;
            case "scale":
                transform.localScale = Vector3.Lerp(from, to, p);
                break;
            case "rotate":
            case "look":
                transform.rotation = Quaternion.Lerp(fromRotation, toRotation, p);
                break;
            case "value":
                float v = Mathf.Lerp(fromValue, toValue, p);
                if (onupdate != null) SendMessage(onupdate, ints ? (object)Mathf.RoundToInt(v) : v);
                break;
        }
        if (!pingPong && elapsed >= time - 1e-4f) Destroy(this);
    }
}
