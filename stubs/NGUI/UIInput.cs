// Stand-in for NGUI: UIInput, a text field shown through its label. The Player types with the value
// setter and Submit().
using System.Collections.Generic;
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public enum InputType { Standard, AutoCorrect, Password }

    public static UIInput current;
    public static UIInput selection;

    public UILabel label;
    public InputType inputType = InputType.Standard;
    public int characterLimit = 0;
    public List<EventDelegate> onSubmit = new List<EventDelegate>();
    public List<EventDelegate> onChange = new List<EventDelegate>();

    [SerializeField] string mValue = "";
    [System.NonSerialized] string mDefaultText;
    [System.NonSerialized] bool mDefaultInit;

    void initDefault()
    {
        if (mDefaultInit) return;
        mDefaultInit = true;
        if (label == null) label = NGUITools.ExistingInChildren<UILabel>(gameObject);
        if (mDefaultText == null) mDefaultText = label != null ? label.text : "";
    }

    /// <summary>The text shown while the field is empty.</summary>
    public string defaultText
    {
        get { initDefault(); return mDefaultText; }
        set
        {
            initDefault();
            mDefaultText = value ?? "";
            UpdateLabel();
        }
    }

    /// <summary>The text typed; setting it trims it to characterLimit and fires onChange.</summary>
    public string value
    {
        get { return mValue; }
        set
        {
            initDefault();
            if (value == null) value = "";
            if (characterLimit > 0 && value.Length > characterLimit) value = value.Substring(0, characterLimit);
            if (mValue == value) { UpdateLabel(); return; }
            mValue = value;
            UpdateLabel();
            ExecuteOnChange();
        }
    }

    public bool isSelected
    {
        get { return selection == this; }
        set
        {
            if (value) { selection = this; UICamera.selectedObject = gameObject; }
            else if (selection == this) { selection = null; UICamera.selectedObject = null; }
            UpdateLabel();
        }
    }

    public void RemoveFocus() { isSelected = false; }

    /// <summary>Runs the onSubmit delegates with UIInput.current set to this field.</summary>
    public void Submit()
    {
        if (current != null) return;
        current = this;
        EventDelegate.Execute(onSubmit);
        current = null;
    }

    protected void ExecuteOnChange()
    {
        if (current != null) return;
        current = this;
        EventDelegate.Execute(onChange);
        current = null;
    }

    /// <summary>Shows the value (stars for a password) or, when empty, the default text.</summary>
    public void UpdateLabel()
    {
        if (label == null) return;
        initDefault();
        if (string.IsNullOrEmpty(mValue) && !isSelected) { label.text = mDefaultText; return; }
        label.text = inputType == InputType.Password ? new string('*', mValue.Length) : mValue;
    }

    protected virtual void Start() { initDefault(); UpdateLabel(); }

    protected virtual void OnSelect(bool selected)
    {
        if (selected) selection = this;
        else if (selection == this) selection = null;
        UpdateLabel();
    }
}
