using System;

/// <summary>
/// 类Object的拓展方法
/// </summary>
public static class ObjectExtensions
{
    /// <summary>
    /// 扩展对象是否为空的方法
    /// </summary>
    /// <param name="o">对象自身</param>
    /// <param name="name">异常中参数的名称</param>
    public static void ThrowIfNull(this object o, string name)
    {
        // Throws NullReferenceException, not ArgumentNullException, with name as the message.
        if (o == null)
            throw new NullReferenceException(name);
    }

    /// <summary>
    /// 检查int类型是否为负数，并抛出异常。必须以this修饰int
    /// </summary>
    /// <param name="n">要检查的对象</param>
    /// <param name="name">异常中参数的名称</param>
    public static void TrowIfNegative(this int n, string name)
    {
        if (n < 0)
            throw new ArgumentOutOfRangeException(name, n, "argument cannot be negative");
    }

    /// <summary>
    /// Has no this modifier, so call it as ObjectExtensions.TrowIfNegative(x, name); NaN passes
    /// because NaN &lt; 0 is false.
    /// </summary>
    public static void TrowIfNegative(float x, string name)
    {
        if (x < 0)
            throw new ArgumentOutOfRangeException(name, x, "argument cannot be negative");
    }
}
