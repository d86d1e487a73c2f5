/*
 * Collects IOperator instances from the public fields of OperatorCLASS by reflection and passes
 * each Stay and Exit call to every one of them in list order. The one operator declared there
 * finds a FontEffect under the target on Stay and stops it on Exit.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using System;
using System.Reflection;

public class PluginOpertor : SynSingleton<PluginOpertor>
{
    List<IOperator> _oper_list = new List<IOperator>();

    public PluginOpertor()
    {
        _oper_list.Clear();
    
        Type t = typeof(OperatorCLASS);
        if (null != t)
        {
            // Each field is read with GetValue(null), so every public field must be static and
            // hold an IOperator, or the read or the cast throws.
            FieldInfo[] fields = t.GetFields();
            if (null != fields && fields.Length > 0)
            {
                for (int i = 0; i < fields.Length; i++)
                    _oper_list.Add((IOperator)fields[i].GetValue(null));
            }
        }
    }
    public void Stay(GameObject target)
    {
        for (int i = 0; i < _oper_list.Count; i++)
        {
            _oper_list[i].Stay(target);
        }
    }
    public void Exit(GameObject target)
    {
        for (int i = 0; i < _oper_list.Count; i++)
        {
            _oper_list[i].Exit(target);
        }
    }

    
}
public class OperatorCLASS
{
    public static FontOperatorCLASS _class = new FontOperatorCLASS();

    public class FontOperatorCLASS : IOperator
    {
        FontEffect _fontEffect = null;

        public FontOperatorCLASS() { }

        public void Stay(GameObject target)
        {
            // The first FontEffect found is cached, and later Stay calls keep it, whatever their
            // target, until Exit stops and clears it.
            if (null == _fontEffect)
            {
                _fontEffect = target.GetComponentInChildren<FontEffect>();
            }
        }
        public void Exit(GameObject target)
        {
            if (null != _fontEffect)
            {
                _fontEffect.Stop();
                _fontEffect = null;
            }
        }
    }

   
}
