using UnityEngine;

/// <summary>
/// The garage's redeem-code screen; no code of it is used here.
/// </summary>
public class RedeemManager : MonoBehaviour
{
}
