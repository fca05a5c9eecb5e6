/*
 * Hint payment modes, numbered implicitly from 0: COSTCOINS, SALE, FREE.
 */
using UnityEngine;

public enum HintPayType
{
	COSTCOINS,
	SALE,
	FREE
}
