/*
 * Polls player state once a second in a coroutine started by startCheck, and shows or hides the
 * first-payment, VIP and seven-day-login buttons and their reminder markers to match. The VIP gift
 * check drives both the VIP and payment reminders. The login button hides once seven login records
 * exist.
 */
using UnityEngine;
using System.Collections;
using Dorvimex.Game.Entity;

public class ButtonChecker : MonoBehaviour
{
	public GameObject LoginSevenDaysButton;
	public GameObject LoginSevenDaysButtonReminder;
	public GameObject FirstPaymentButton;
	public GameObject PaymentButtonReminder;
	public GameObject VIPButton;
	public GameObject VIPButtonReminder;
	bool stopCheck = false;

	public void startCheck()
	{
		StartCoroutine(check());
	}

	IEnumerator check()
	{
		while (!stopCheck)
		{
			stopCheck = true;

			bool showReminder = VIPExcelManager.Instance.checkHasVIPGiftCanGet(DataManager.Instance.GetPlayerData);

			// With no first payment recorded, the first-payment button is hidden and the VIP
			// button shown; otherwise it is the reverse.
			if(DataManager.Instance.GetPlayerData.playerDBEntity.hasFirstPayment == false)
			{
				FirstPaymentButton.SetActive(false);

				VIPButton.SetActive(true);
				VIPButtonReminder.SetActive(showReminder);
				stopCheck = false;
			}
			else
			{
				FirstPaymentButton.SetActive(true);
				VIPButton.SetActive(false);
				stopCheck = false;
			}
			PaymentButtonReminder.SetActive(showReminder);

			if (DataManager.Instance.GetPlayerData.playerDBEntity.loginSevenDays.Count >= 7)
			{
				LoginSevenDaysButton.SetActive(false);
			}
			else
			{
				LoginSevenDaysButtonReminder.SetActive(UI_LoginSevenDaysEventPopUp.Instance.showButtonRemainder());
				LoginSevenDaysButton.SetActive(true);
				stopCheck = false;
			}

			yield return new WaitForSeconds(1);
		}

		yield break;
	}
}
