// The host: does Unity's part for the game. It starts a scene, runs the frames, builds each scene
// the game loads from the scene list, and takes typed commands (one a line) in place of taps.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

public static class Program
{
	// How long the frames run after each command, so its result shows.
	public const float Settle = 1f;

	public static int Main(string[] args)
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Scenes.Install();
		Start(args.Length > 0 ? args[0] : MainScript.loadingStartDatabase);
		string line;
		while (!EngineLoop.QuitRequested && (line = Console.In.ReadLine()) != null)
			if (!Run(line))
				break;
		return 0;
	}

	public static void Start(string scene)
	{
		EngineLoop.LoadScene(scene);
		// The PS Vita build's first scene held the network sign-in service, kept across scenes.
		if (Application.platform == RuntimePlatform.PSP2 && GameObject.Find(MainScript.KEY_SONY_NP) == null)
			new GameObject(MainScript.KEY_SONY_NP).AddComponent<SonyNP>();
		EngineLoop.RunSeconds(Settle);
	}

	// One typed command: press <Method> [arg], text <object> <words>, stick <axis> <value>, point <button>,
	// click <button>, key <KeyCode>, wait <seconds>, quit. False when the host is to stop.
	public static bool Run(string line)
	{
		string[] words = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
			return true;
		EngineLoop.Trace("> " + line.Trim());
		string what = words.Length > 1 ? words[1] : "";
		string rest = words.Length > 2 ? words[2] : null;
		float seconds;
		KeyCode key;
		switch (words[0])
		{
		case "press":
			Press(what, rest);
			break;
		case "text":
			TypeText(what, rest ?? "");
			break;
		case "stick":
			Stick((what + " " + rest).Trim());
			break;
		case "point":
		case "click":
			Point(what, words[0] == "click");
			break;
		case "key":
			if (Enum.TryParse(what, true, out key))
				EngineLoop.PressKey(key);
			else
				EngineLoop.Trace("no key " + what);
			break;
		case "wait":
			if (float.TryParse(what, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
				EngineLoop.RunSeconds(seconds);
			return !EngineLoop.QuitRequested;
		case "quit":
			return false;
		default:
			EngineLoop.Trace("no command " + words[0]);
			return true;
		}
		EngineLoop.RunSeconds(Settle);
		return !EngineLoop.QuitRequested;
	}

	// The billing plug-in's listeners and the store scripts' handlers of its answers: no button is
	// wired to them, so no tap reaches them (a purchase is paid only when the billing answers so).
	static readonly HashSet<string> BillingAnswers = new HashSet<string> {
		"StoreManager", "BillingFacadeObject",
		"Store_Mobile.ProcessItemBought", "Store_Mobile.RestoreItemBought", "Store_Mobile.ProcessRefund", "Store_Mobile.TakeItemsBack",
		"Store_Mobile.PurchaseSuccessNotification", "Store_Mobile.PurchaseRestoreNotification",
		"Store_Mobile.PurchasesRestoredSuccesNotification", "Store_Mobile.PurchasesRestoredFailedNotification",
		"Store_Mobile.PurchaseCancelledNotification", "Store_Mobile.PurchaseFailedNotification",
		"Store_Mobile.PurchasesDisabledNotification", "Store_Mobile.ReceiptReceivedNotification",
		"Store_Mobile.RestorePurchasesSuccess", "Store_Mobile.RestorePurchasesFailed",
		"MenuStoreMobile.ProcessItemBought", "MenuStoreMobile.ProcessRefund", "MenuStoreMobile.TakeItemsBack",
		"EditorStore.ProcessItemBought",
	};

	// A tap on a button wired to that method: the first active script that has it (the scene's root
	// scripts first, in the scene list's order) gets the call. "Class.Method" picks the script.
	static void Press(string name, string arg)
	{
		int dot = name.LastIndexOf('.');
		string className = dot < 0 ? null : name.Substring(0, dot);
		string methodName = name.Substring(dot + 1);
		List<MonoBehaviour> scripts = new List<MonoBehaviour>(SceneFill.Scripts);
		foreach (Object o in Object.FindObjectsOfType(typeof(MonoBehaviour)))
			if (!scripts.Contains((MonoBehaviour)o))
				scripts.Add((MonoBehaviour)o);
		// A button's method takes what was typed: scripts whose method has as many parameters come first.
		int typed = arg == null ? 0 : 1;
		foreach (int count in new[] { typed, 1 - typed })
		foreach (MonoBehaviour mb in scripts)
		{
			if (mb == null || !mb.enabled || !mb.gameObject.activeInHierarchy)
				continue;
			if (className != null && mb.GetType().Name != className)
				continue;
			if (BillingAnswers.Contains(mb.GetType().Name) || BillingAnswers.Contains(mb.GetType().Name + "." + methodName))
				continue;
			MethodInfo m = EngineLoop.FindMethod(mb.GetType(), methodName, count);
			if (m == null)
				continue;
			object[] args = count == 0 ? new object[0] : new[] { Convert(arg, m.GetParameters()[0].ParameterType) };
			// As the engine sends a message: an exception is logged and the frames go on.
			EngineLoop.Call(mb, m, args);
			return;
		}
		EngineLoop.Trace("no " + name + " here");
	}

	// The typed argument as the parameter's type; an object by its name.
	static object Convert(string arg, System.Type type)
	{
		if (arg == null)
			return type.IsValueType ? Activator.CreateInstance(type) : null;
		if (type == typeof(string))
			return arg;
		if (type.IsEnum)
			return Enum.Parse(type, arg, true);
		if (type == typeof(GameObject))
			return GameObject.Find(arg);
		if (typeof(Component).IsAssignableFrom(type) || type.IsInterface)
		{
			GameObject go = GameObject.Find(arg);
			return go == null ? null : go.GetComponent(type);
		}
		return System.Convert.ChangeType(arg, type, CultureInfo.InvariantCulture);
	}

	// Typing into a text input (a UITextField, a tk2dUITextInput or a SpriteText) on the named object,
	// dragging its slider (a UISlider or a tk2dUIScrollbar) to that value, or checking (1) or
	// unchecking (0) its radio button or toggle (a UIRadioBtn or a tk2dUIToggleControl).
	static void TypeText(string objectName, string words)
	{
		GameObject go = GameObject.Find(objectName);
		if (go == null)
			EngineLoop.Trace("no text input " + objectName + " here");
		else if (go.GetComponent<UISlider>() != null)
			go.GetComponent<UISlider>().Value = float.Parse(words, CultureInfo.InvariantCulture);
		else if (go.GetComponent<tk2dUIScrollbar>() != null)
			go.GetComponent<tk2dUIScrollbar>().Value = float.Parse(words, CultureInfo.InvariantCulture);
		else if (go.GetComponent<UIRadioBtn>() != null)
			go.GetComponent<UIRadioBtn>().Value = words == "1";
		else if (go.GetComponent<tk2dUIToggleControl>() != null)
			go.GetComponent<tk2dUIToggleControl>().IsOn = words == "1";
		else if (go.GetComponent<ControlBase>() != null)
			go.GetComponent<ControlBase>().Text = words;
		else if (go.GetComponent<tk2dUITextInput>() != null)
			go.GetComponent<tk2dUITextInput>().Text = words;
		else if (go.GetComponent<SpriteText>() != null)
			go.GetComponent<SpriteText>().Text = words;
		else
			EngineLoop.Trace("no text input " + objectName + " here");
	}

	// A stick (an axis by its Input Manager name, e.g. "Left Stick Vertical", up negative) held at
	// the value, -1 to 1, until held at another.
	static void Stick(string axisAndValue)
	{
		int space = axisAndValue.LastIndexOf(' ');
		float value;
		if (space > 0 && float.TryParse(axisAndValue.Substring(space + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
			EngineLoop.HoldAxis(axisAndValue.Substring(0, space), value);
		else
			EngineLoop.Trace("no stick value in " + axisAndValue);
	}

	// The EZGUI button the pointer rests on: it is OVER until the pointer moves to another.
	static UIButton pointed;

	// The pointer moves onto the named button and rests there; a click holds it down (ACTIVE) for a
	// frame first.
	static void Point(string objectName, bool click)
	{
		GameObject go = GameObject.Find(objectName);
		UIButton button = go == null ? null : go.GetComponent<UIButton>();
		if (button == null)
		{
			EngineLoop.Trace("no button " + objectName + " here");
			return;
		}
		if (pointed != null && pointed != button)
			pointed.SetControlState(UIButton.CONTROL_STATE.NORMAL);
		pointed = button;
		if (click)
		{
			button.SetControlState(UIButton.CONTROL_STATE.ACTIVE);
			EngineLoop.RunFrames(1);
		}
		button.SetControlState(UIButton.CONTROL_STATE.OVER);
	}
}
