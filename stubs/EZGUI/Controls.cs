// Stand-in for EZ GUI's (Above and Beyond Software) controls UIButton, UIListItem, UIStateToggleBtn, UITextField, UISlider: no drawing, Press() is a tap.
using System;
using System.Collections;
using System.Reflection;
using UnityEngine;

public class AutoSpriteControlBase : SpriteRoot, IUIObject
{
	public MonoBehaviour scriptWithMethodToInvoke { get; set; }	// a property, so the Inspector stand-in leaves it as the code sets it
	public string methodToInvoke = "";
	public float delay;
	protected bool m_enabled = true;
	Action<IUIObject> m_changed;

	public virtual string Text { get; set; }
	public virtual bool controlIsEnabled { get { return m_enabled; } set { m_enabled = value; } }
	public void AddValueChangedDelegate(Action<IUIObject> del) { m_changed += del; }
	protected void ValueChanged() { if (m_changed != null) m_changed(this); }

	// A tap as EZ GUI handles one: none while the control is disabled, hidden or inactive, or UI input is blocked;
	// else the control reacts, methodToInvoke is called on scriptWithMethodToInvoke (after delay, Unity's Invoke), then the value-changed delegates.
	public void Press()
	{
		string refused = !m_enabled ? "disabled" : IsHidden() ? "hidden" : !gameObject.activeInHierarchy ? "inactive" : UIManager.InputBlocked ? "input blocked" : null;
		if (refused != null)
		{
			Debug.Log("EZ GUI: tap on " + name + " not taken (" + refused + ")");
			return;
		}
		OnTap();
		if (scriptWithMethodToInvoke != null && !string.IsNullOrEmpty(methodToInvoke))
		{
			if (delay > 0f) scriptWithMethodToInvoke.StartCoroutine(CallLater(scriptWithMethodToInvoke, methodToInvoke, delay));
			else Call(scriptWithMethodToInvoke, methodToInvoke);
		}
		ValueChanged();
	}
	protected virtual void OnTap() { }

	static IEnumerator CallLater(MonoBehaviour target, string method, float delay) { yield return new WaitForSeconds(delay); Call(target, method); }
	static void Call(MonoBehaviour target, string method)
	{
		for (Type t = target.GetType(); t != null; t = t.BaseType)
		{
			MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			if (m != null) { m.Invoke(target, null); return; }
		}
		Debug.Log("EZ GUI: " + target.GetType().Name + " has no method " + method);
	}
}

public class UIButton : AutoSpriteControlBase
{
	public enum CONTROL_STATE { NORMAL, OVER, ACTIVE, DISABLED }
	public CONTROL_STATE controlState { get; private set; }

	public override bool controlIsEnabled { get { return m_enabled; } set { SetControlState(value ? CONTROL_STATE.NORMAL : CONTROL_STATE.DISABLED); } }
	public void SetControlState(CONTROL_STATE s) { controlState = s; m_enabled = s != CONTROL_STATE.DISABLED; }
}

public class UIListItem : UIButton { }

public class UIStateToggleBtn : AutoSpriteControlBase
{
	public int StateNum { get; private set; }

	public void SetToggleState(int s) { StateNum = s; }
	protected override void OnTap() { StateNum = (StateNum + 1) % 2; }	// the toggles in src have two states
}

public class UITextField : AutoSpriteControlBase
{
	public bool password;
	public SpriteText spriteText { get; set; }

	public override string Text
	{
		get { return base.Text; }
		set { base.Text = value; if (spriteText != null) spriteText.Text = password ? new string('*', value.Length) : value; }
	}
}

public class UISlider : AutoSpriteControlBase
{
	public float defaultValue;
	float m_value;

	void Start() { m_value = defaultValue; }
	public float Value
	{
		get { return m_value; }
		set { float v = Math.Max(0f, Math.Min(1f, value)); if (v == m_value) return; m_value = v; ValueChanged(); }
	}
}
