/*
 * Loads the sprite at Resources path "GUI/AccountIcon/" plus the account type's name and shows it
 * on this object's Image.
 */
using UnityEngine;
using UnityEngine.UI;

public class AccountTypeIcon : MonoBehaviour
{
    Image image;

    public void Awake()
    {
        image = GetComponent<Image>();
    }

    public void Show(AccountType type)
    {
        image.sprite = Resources.Load<Sprite>("GUI/AccountIcon/" + type.ToString());
    }
}
