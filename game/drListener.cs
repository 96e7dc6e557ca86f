/*
 * Lets a button start a store purchase from one parameter string.
 */
using UnityEngine;

/// <summary>
/// Used to add listener function calls to buttons.
/// </summary>
public class drListener : MonoBehaviour
{
    /// <summary>
    /// Expects five space-separated integers: item, field, field instance, cost, cost instance,
    /// e.g. "12 3 0 7 1"; fewer or non-numeric parts throw.
    /// </summary>
    public void BuyItemFromStore(string parametersString)
    {
        var parameters = parametersString.Split(' ');

        var itemId = int.Parse(parameters[0]);
        var fieldId = int.Parse(parameters[1]);
        var fieldInstanceId = int.Parse(parameters[2]);
        var costId = int.Parse(parameters[3]);
        var costInstanceId = int.Parse(parameters[4]);
        
        StartCoroutine(drClient.Storefront.Buy(itemId, fieldId, fieldInstanceId, costId, costInstanceId));
    }
}
