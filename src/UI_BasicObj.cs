using UnityEngine;

/// <summary>
/// Base of UI objects that are not panels (reward popup, newbee guide).
/// </summary>
public class UI_BasicObj : MonoBehaviour
{
    /// <summary>
    /// Labels tagged for replacement hold a numeric string id; it is replaced by its text in the
    /// current language, as UIBasicPanel.RefreshLanguage does for panels.
    /// </summary>
    public void ResetObj()
    {
        UILabel[] labels = this.GetComponentsInChildren<UILabel>(true);
        int str_id;
        for (int i = 0; i < labels.Length; i++)
        {
            if (labels[i].CompareTag(Tags.ReplacedLabel) && int.TryParse(labels[i].text, out str_id))
            {
                labels[i].text = Util.GetLanguageStr(str_id);
            }
        }
    }
}
