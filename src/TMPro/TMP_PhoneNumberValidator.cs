/*
 * Formats typed digits as "(123) 456-7890". It rejects any non-digit and otherwise appends the
 * digit to text together with the separator that belongs at that length, then places pos after the
 * new text. Typing 1234567890 into an empty field gives "(1", "(12", "(123) ", "(123) 4", "(123)
 * 45", "(123) 456-" and so on up to "(123) 456-7890".
 */
using UnityEngine;

namespace TMPro
{
    [System.Serializable]
    public class TMP_PhoneNumberValidator : TMP_InputValidator
    {
        // Custom text input validation function
        public override char Validate(ref string text, ref int pos, char ch)
        {
            Debug.Log("Trying to validate...");
            // A non-digit returns the null character and leaves both text and pos untouched.
            if (ch < '0' || ch > '9')
                return (char)0;

            int length = text.Length;
            // The loop runs length + 1 times. Only the pass where i equals the current length
            // appends, but every pass overwrites pos, so pos ends with the value from case length,
            // or 14 once length passes 13.
            for (int i = 0; i < length + 1; i++)
            {
                switch (i)
                {
                    // Empty text is replaced by "(" plus the digit, with the caret placed after
                    // both characters.
                    case 0:
                        if (i == length)
                        {
                            text = "(" + ch;
                        }
                        pos = 2;
                        break;
                    // Text made of just "(" gets the first area digit.
                    case 1:
                        if (i == length)
                        {
                            text = text + ch;
                        }
                        pos = 2;
                        break;
                    case 2:
                        if (i == length)
                        {
                            text = text + ch;
                        }
                        pos = 3;
                        break;
                    // The third area digit closes the group: "(12" becomes "(123) " and the caret
                    // moves to 6.
                    case 3:
                        if (i == length)
                        {
                            text = text + ch + ") ";
                        }
                        pos = 6;
                        break;
                    // Cases 4 and 5 cover an area code missing its separators: "(123" and "(123)"
                    // both become "(123) 4".
                    case 4:
                        if (i == length)
                        {
                            text = text + ") " + ch;
                        }
                        pos = 7;
                        break;
                    case 5:
                        if (i == length)
                        {
                            text = text + " " + ch;
                        }
                        pos = 7;
                        break;
                    case 6:
                        if (i == length)
                        {
                            text = text + ch;
                        }
                        pos = 7;
                        break;
                    case 7:
                        if (i == length)
                        {
                            text = text + ch;
                        }
                        pos = 8;
                        break;
                    // The third exchange digit adds the hyphen: "(123) 45" becomes "(123) 456-"
                    // and pos becomes 10.
                    case 8:
                        if (i == length)
                        {
                            text = text + ch + "-";
                        }
                        pos = 10;
                        break;
                    // "(123) 456" with no hyphen gains "-" before the digit, becoming "(123)
                    // 456-7".
                    case 9:
                        if (i == length)
                        {
                            text = text + "-" + ch;
                        }
                        pos = 11;
                        break;
                    case 10:
                        if (i == length)
                        {
                            text = text + ch;
                        }
                        pos = 11;
                        break;
                    case 11:
                        if (i == length)
                        {
                            text = text + ch;
                        }
                        pos = 12;
                        break;
                    case 12:
                        if (i == length)
                        {
                            text = text + ch;
                        }
                        pos = 13;
                        break;
                    // The last digit completes 14 characters. Longer text matches no case, so it
                    // stays unchanged while pos is 14 and ch is still returned.
                    case 13:
                        if (i == length)
                        {
                            text = text + ch;
                        }
                        pos = 14;
                        break;
                }

            }
            return ch;
        }
    }
}
