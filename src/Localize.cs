using System;
using System.Linq.Expressions;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Gives the text shown for a key. One sits in each scene that shows texts; the texts are the
/// static fields of Messages, named by their keys.
/// </summary>
public class Localize : MonoBehaviour
{
    public static Localize Instance;

    void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
    }

    /// <summary>
    /// The Messages field named key, or the key itself when there is none.
    /// </summary>
    public string GetTextValue(string key)
    {
        FieldInfo field = typeof(Messages).GetField(key);
        return field != null ? (string)field.GetValue(null) : key;
    }

    /// <summary>
    /// The name of the member read by the expression: GetMemberName(() => Messages.ok) gives "ok".
    /// </summary>
    public static string GetMemberName<T>(Expression<Func<T>> member)
    {
        return ((MemberExpression)member.Body).Member.Name;
    }
}
