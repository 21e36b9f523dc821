/*
 * Resolves localized text: if no key is set, the attached label's current text becomes the key,
 * and the looked-up string is stored in value.
 */
using UnityEngine;

public class ExtLocalize : UILocalize
{
    public void OnLocalize()
    {
        if (string.IsNullOrEmpty(key))
        {
            UILabel lab = GetComponent<UILabel>();

            if (lab != null)
            {
                key = lab.text;
            }
        }

        if (!string.IsNullOrEmpty(key))
        {
            value = Localization.Get(key, true);
        }
    }
}
