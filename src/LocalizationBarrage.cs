/*
 * Turns the design scene's emit points into text config files and back. ReadEmmitText loads a key
 * = value table through ByteReader and passes the component to BarrageController, and
 * LocalizeEmmit answers key lookups against that table. The three Save methods build key = value
 * text with one line per field and write it under Assets/Resources/BarrageConfig. Emitter keys
 * carry a 1-based suffix per Emit component, while bullet moves and moving emitters come from
 * children of named cache objects and get one file each.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// Sits on an emit point of the barrage design scene. It reads the point's pattern file
/// (BarrageConfig/Emmiter/&lt;point name&gt;) and has BarrageController build its emitters; it
/// saves the emitters, bullet moves and moving emitters it holds back to the config files. An
/// existing file is first kept as a "_" copy, which BarrageController.ClearAllExtraFile purges.
/// </summary>
public class LocalizationBarrage : MonoBehaviour
{
    public TextAsset emmiter;

    /// <summary>
    /// The loaded key = value table; it is null until ReadEmmitText finds a file, so lookups made
    /// before that return empty strings.
    /// </summary>
    private Dictionary<string, string> mDictionaryEmmit;

    /// <summary>
    /// Reads the pattern and starts its emitters; a missing file changes nothing.
    /// </summary>
    public void ReadEmmitText()
    {
        // The file name is the emit point's GameObject name, so renaming the point in the scene
        // separates it from its pattern file.
        TextAsset text = Resources.Load("BarrageConfig/Emmiter/" + gameObject.name) as TextAsset;
        if (text == null)
        {
            return;
        }
        emmiter = text;
        // The table is filled before the controller is called, so lookups made through this
        // component during InitBarrageConfig already see the new pattern.
        mDictionaryEmmit = new ByteReader(text).ReadDictionary();
        BarrageController._instance.InitBarrageConfig(this);
    }

    /// <summary>
    /// Returns the stored value, or an empty string when no pattern is loaded or the key is absent,
    /// so callers cannot tell an empty value from a missing key.
    /// </summary>
    public string LocalizeEmmit(string key)
    {
        string value;
        if (mDictionaryEmmit != null && mDictionaryEmmit.TryGetValue(key, out value))
        {
            return value;
        }
        return string.Empty;
    }

    /// <summary>
    /// Writes the point's emitters as its pattern file, and their ids as its barrage group.
    /// </summary>
    public void SaveBarrConfText()
    {
        Emit[] emits = GetComponents<Emit>();
        StringBuilder sb = new StringBuilder();
        List<string> ids = new List<string>();
        // Keys are numbered from 1 in component order, so the second Emit writes id2, bulletId2
        // and so on; reordering the components renumbers them.
        for (int n = 0; n < emits.Length; n++)
        {
            Emit e = emits[n];
            string i = (n + 1).ToString();
            Line(sb, "id" + i, e.id);
            Line(sb, "bulletId" + i, e.bulletId);
            Line(sb, "movingEmitterId" + i, e.movingEmitterId);
            Line(sb, "emitterId" + i, e.emitterId);
            Line(sb, "initialInterval" + i, e.initialInterval);
            Line(sb, "startTime" + i, e.startTime);
            Line(sb, "lastTime" + i, e.lastTime);
            Line(sb, "interval" + i, e.intervalTime);
            Line(sb, "minAngle" + i, e.minAngle);
            Line(sb, "maxAngle" + i, e.maxAngle);
            Line(sb, "minRadius" + i, e.minRadius);
            Line(sb, "maxRadius" + i, e.maxRadius);
            Line(sb, "minSpeed" + i, e.minSpeed);
            Line(sb, "maxSpeed" + i, e.maxSpeed);
            Line(sb, "random" + i, e.flagRandom ? 1 : 0);
            Line(sb, "track" + i, e.track);
            Line(sb, "bulletPerTrack" + i, e.bulletPerTrack);
            // A list is written as its ids joined with |, so [3, 7] gives bulletMoves2 = 3|7, and
            // an empty or null list gives an empty value.
            Line(sb, "bulletMoves" + i, Join(e.bulletMoves));
            ids.Add(e.id.ToString());
        }
        // The group lists the emitter ids in the same order as the numbered keys. With no Emit
        // components, the pattern file is empty and the group line is "Group = ".
        Save("Emmiter", gameObject.name, sb.ToString());
        Save("BarrConf", gameObject.name, "Group = " + string.Join("|", ids.ToArray()) + "\n");
    }

    /// <summary>
    /// Writes every bullet move cached under this point, one file per id.
    /// </summary>
    public void SaveBMCText()
    {
        // Ids name the files. If two cached entries share an id, the second save first copies the
        // first entry's file to a "_" backup and then overwrites it, so the last entry wins.
        foreach (BulletMoveConfigData d in Cached<BulletMoveConfigData>("BulletMoveConfig"))
        {
            StringBuilder sb = new StringBuilder();
            Line(sb, "id", d.id);
            // Several file keys differ from the component field names, for example angle for
            // InitialAngle, angleSpeed for rotateSpeed and startTime for delay.
            Line(sb, "playerFlag", d.playerDirection ? 1 : 0);
            Line(sb, "playerFlagSpeed", d.playerFlagSpeed);
            Line(sb, "playerFlagTime", d.playerFlagTime);
            Line(sb, "angle", d.InitialAngle);
            Line(sb, "acceleration", d.Acceleration);
            Line(sb, "accAngle", d.accDirection);
            Line(sb, "accTime", d.accTime);
            Line(sb, "radius", d.radius);
            Line(sb, "angleSpeed", d.rotateSpeed);
            Line(sb, "startTime", d.delay);
            Save("BulletMove", d.id.ToString(), sb.ToString());
        }
    }

    /// <summary>
    /// Writes every moving emitter cached under this point, one file per id.
    /// </summary>
    public void SaveMovEmitText()
    {
        foreach (MovingEmitterConfigData d in Cached<MovingEmitterConfigData>("MovingEmitterConfig"))
        {
            StringBuilder sb = new StringBuilder();
            Line(sb, "id", d.memitterId);
            Line(sb, "bulletId", d.bulletId);
            Line(sb, "initialInterval", d.initialInterval);
            Line(sb, "x_offset", d.x_Offset);
            Line(sb, "y_offset", d.y_Offset);
            Line(sb, "lineMove", d.lineMove ? 1 : 0);
            Line(sb, "rotateMove", d.rotateMove ? 1 : 0);
            Line(sb, "line_speed", d.lineSpeed);
            Line(sb, "rotate_speed", d.rotateSpeed);
            Line(sb, "accerlation", d.accerlation);
            Line(sb, "accerlationRotate", d.accerlationRotate);
            Line(sb, "maxBullet", d.maxBullet);
            Line(sb, "maxEmitter", d.maxEmitter);
            Line(sb, "lineMoveAngle", d.lineMoveAngle);
            Line(sb, "lineMoveDirection", d.lineMoveDirection ? 1 : 0);
            Line(sb, "rotateMoveDirection", d.rotateMoveDirection ? 1 : 0);
            Line(sb, "bulletMaxSpeed", d.maxBulletSpeed);
            Line(sb, "bulletMinSpeed", d.minBulletSpeed);
            Line(sb, "bulletMaxAngle", d.maxBulletAngle);
            Line(sb, "bulletMinAngle", d.minBulletAngle);
            Save("MovingEmitter", d.memitterId.ToString(), sb.ToString());
        }
    }

    /// <summary>
    /// Collects T from each direct child of the named child object. A missing cache object gives an
    /// empty list, so nothing is saved, and children without T are skipped.
    /// </summary>
    List<T> Cached<T>(string cacheName) where T : Component
    {
        List<T> list = new List<T>();
        Transform cache = transform.FindChild(cacheName);
        if (cache != null)
        {
            foreach (Transform child in cache)
            {
                T d = child.GetComponent<T>();
                if (d != null) list.Add(d);
            }
        }
        return list;
    }

    static void Line(StringBuilder sb, string key, object value)
    {
        // Formats with the invariant culture so that a float such as 0.5 is always written with a
        // dot, as "speed = 0.5", whatever the machine's locale.
        sb.Append(key).Append(" = ").Append(System.Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture)).Append('\n');
    }

    static string Join(List<int> values)
    {
        List<string> s = new List<string>();
        if (values != null)
        {
            foreach (int v in values) s.Add(v.ToString());
        }
        return string.Join("|", s.ToArray());
    }

    /// <summary>
    /// Creates the folder if needed. An existing name.txt is copied to the lowest free name_n.txt
    /// before being overwritten; with name_1.txt already present, the backup becomes name_2.txt, so
    /// copies pile up with every save.
    /// </summary>
    static void Save(string folder, string name, string text)
    {
        string dir = Application.dataPath + "/Resources/BarrageConfig/" + folder + "/";
        Directory.CreateDirectory(dir);
        string path = dir + name + ".txt";
        if (File.Exists(path))
        {
            int n = 1;
            while (File.Exists(dir + name + "_" + n + ".txt")) n++;
            File.Copy(path, dir + name + "_" + n + ".txt");
        }
        File.WriteAllText(path, text);
    }
}
