using UnityEngine;

namespace TMPro
{
    [System.Serializable]
    public class TMP_DigitValidator : TMP_InputValidator
    {
        // Custom text input validation function
        public override char Validate(ref string text, ref int pos, char ch)
        {
            // Check for valid character
            if (ch >= '0' && ch <= '9')
            {
                // Appends at the end whatever pos is, and moves the caret one step.
                text += ch;
                pos += 1;
                return ch;
            }

            // Returning char 0 rejects the character.
            return (char)0;
        }
    }
}
