/*
 * Keeps shared key-value pairs in a static dictionary and turns them into a new WWWForm on each
 * read of Form.
 */
using System.Collections.Generic;

public static class DefaultForm {
    static Dictionary<string, object> dic_data = new Dictionary<string, object>();

    public static UnityEngine.WWWForm Form {
        get {
            UnityEngine.WWWForm form = new UnityEngine.WWWForm();

            foreach(string key in dic_data.Keys)
            {
                // Values are sent as their ToString() text; setting a key again overwrites its
                // value.
                form.AddField(key, dic_data[key].ToString());
            }

			return form;
        }
    }

    public static void SetDefaultValue(string key, object value)
    {
        if( dic_data.ContainsKey(key))
        {
            dic_data[key] = value;
        }else{
            dic_data.Add(key, value);
        }
    }
}
