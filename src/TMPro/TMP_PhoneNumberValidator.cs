/*
 * Builds a phone number as the pattern "(123) 456-7890" while digits are typed, inserting the
 * bracket, space and hyphen itself. A non-digit returns char 0. For a digit, the loop visits cases
 * 0 through the current text length, but only the case equal to the length appends. Every visited
 * case sets pos, so pos ends at the value of the last case. A text of 14 or more characters
 * matches no case past 13, so nothing is appended, yet the digit is still returned.
 */
using UnityEngine;

namespace TMPro
{
    /// <summary>
    /// Custom Validator for US Phone Numbers
    /// </summary>
    [System.Serializable]
    public class TMP_PhoneNumberValidator : TMP_InputValidator
    {
        
        // Custom text input validation function
        public override char Validate(ref string text, ref int pos, char ch)
        {
            Debug.Log("Trying to validate...");
            if (ch < '0' || ch > '9')
                return (char)0;
    
            int length = text.Length;
    
            // Typing 1234567890 into empty text gives "(1", "(12", "(123) ", "(123) 4", "(123)
            // 45", "(123) 456-", then "(123) 456-7" up to "(123) 456-7890", with pos matching each
            // new length.
            for (var i = 0; i < length + 1; i++)
            {
                switch (i)
                {
                    case 0:
                        if (i == length)
                            text += '(' + ch.ToString();
                        pos = 2;
                        continue;
    
                    case 1:
                        if (i == length)
                            text += ch;
                        pos = 2;
                        continue;
    
                    case 2:
                        if (i == length)
                            text += ch;
                        pos = 3;
                        continue;
    
                    case 3:
                        if (i == length)
                            text += ch + ") ";
                        pos = 6;
                        continue;
    
                    // Cases 1, 4, 5 and 9 only append when the text already ends partway through a
                    // separator, such as "(123" of length 4, which becomes "(123) 4".
                    case 4:
                        if (i == length)
                            text += ") " + ch;
                        pos = 7;
                        continue;
    
                    case 5:
                        if (i == length)
                            text += " " + ch;
                        pos = 7;
                        continue;
    
                    case 6:
                        if (i == length)
                            text += ch;
                        pos = 7;
                        continue;
    
                    case 7:
                        if (i == length)
                            text += ch;
                        pos = 8;
                        continue;
    
                    case 8:
                        if (i == length)
                            text += ch + "-";
                        pos = 10;
                        continue;
    
                    case 9:
                        if (i == length)
                            text += "-" + ch;
                        pos = 11;
                        continue;
    
                    case 10:
                        if (i == length)
                            text += ch;
                        pos = 11;
                        continue;
    
                    case 11:
                        if (i == length)
                            text += ch;
                        pos = 12;
                        continue;
    
                    case 12:
                        if (i == length)
                            text += ch;
                        pos = 13;
                        continue;
    
                    case 13:
                        if (i == length)
                            text += ch;
                        pos = 14;
                        continue;
    
                }
            }
            return ch;
        }
    
    }
}
