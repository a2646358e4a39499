/*
 * Asks a question as a coroutine. The question text is set, each button's click stores its answer,
 * and the loop yields a frame at a time until one is clicked; then both buttons' listeners are
 * cleared and the callback gets "ok" or "cancel".
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Asks the user a question and waits for ok or cancel.
/// </summary>
public class ConfirmPanel : MonoBehaviour
{
    public Text question;
    public Button okBtn;
    public Button cancelBtn;

    public IEnumerator AskToUser(Action<string> _callback, string _question)
    {
        string answer = null;
        question.text = _question;
        okBtn.onClick.AddListener(() => answer = "ok");
        cancelBtn.onClick.AddListener(() => answer = "cancel");
        while (answer == null)
        {
            yield return null;
        }
        okBtn.onClick.RemoveAllListeners();
        cancelBtn.onClick.RemoveAllListeners();
        _callback(answer);
    }
}
