/*
 * An InputField subtype that adds nothing and behaves as InputField.
 */
using UnityEngine.UI;

public class MyInputField : InputField
{
}
