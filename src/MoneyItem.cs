/*
 * Shows the player's money. Start reads the value from the game's property table, then listens for
 * property changes and direct display requests. A money change counts the text up or down over two
 * seconds to the new total. A display request writes an amount at once.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;

public class MoneyItem : MonoBehaviour
{
    private int money;
    public TMP_Text MoneyText;

    void Start()
    {
        if (GameData.DicProperty.ContainsKey((int)PropertyType.金钱))
        {
            MoneyText.text = GameData.DicProperty[(int)PropertyType.金钱].ToString();
            money = GameData.DicProperty[(int)PropertyType.金钱];
            Debug.Log("===MoneyItem==Start==" + money);
        }
        else
        {
            // With no money entry, the text shows 0 and the money field keeps its default of 0.
            MoneyText.text = "0";
        }

        SingletonUnity<NotificationManager>.Instance.AddListener<int, int>("PROPERTY_CHANGED", PropertyChanged);
        SingletonUnity<NotificationManager>.Instance.AddListener<int>("MONEY_SHOW", MoneyShow);
    }

    private void PropertyChanged(int propertyType, int propertyValue)
    {
        if (propertyType == (int)PropertyType.金钱)
        {
            var newMoney = GameData.DicProperty[(int)PropertyType.金钱];
            // propertyValue is taken as the change already applied to the table, so the count
            // starts at the old total. For example, a table value of 150 with a change of 50
            // counts from 100 to 150.
            money = newMoney - propertyValue;
            Debug.Log("====MoneyItem===PropertyChanged==" + newMoney);
            // Floor keeps the shown value whole while the tween passes through fractions. The
            // tween ends with this object, so a destroyed panel is not written to.
            DOTween.To(value => { MoneyText.text = Mathf.Floor(value).ToString(); }, money, newMoney, 2f).SetLink(gameObject);
        }
    }

    void MoneyShow(int amount)
    {
        // A tween started by PropertyChanged keeps writing the text until it ends, so it can
        // overwrite this value.
        money = amount;
        MoneyText.text = amount.ToString();
    }


    private void OnDestroy()
    {
        try
        {
            // Any exception from the removals is swallowed so destruction continues.
            SingletonUnity<NotificationManager>.Instance.RemoveListener<int, int>("PROPERTY_CHANGED", PropertyChanged);
            SingletonUnity<NotificationManager>.Instance.RemoveListener<int>("MONEY_SHOW", MoneyShow);
        }
        catch
        {
        }
    }
}
