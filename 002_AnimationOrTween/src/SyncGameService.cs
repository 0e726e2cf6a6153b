using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Synchronises the signed-in player with the game's server: sends the new level results, the
/// money and inventory changes since the last synchronisation and the unsynced events, takes back
/// the server's levels, money and inventory, then the friends (RemoteService) and the mail.
/// OnPlayerSynced runs when a synchronisation ends, whether or not it succeeded.
/// </summary>
public class SyncGameService
{
    private static SyncGameService _instance;

    private bool _isSyncing;

    public event Action OnPlayerSynced;

    public static SyncGameService Instance
    {
        get { return _instance ?? (_instance = new SyncGameService()); }
    }

    private SyncGameService()
    {
        // The events the server keeps wait in the database for the next synchronisation.
        EventsBus.AddEventListener(typeof(PlayerMoneyChangedEvent), StoreEvent);
        EventsBus.AddEventListener(typeof(BoostersCountChangedEvent), StoreEvent);
        // VK signs the player out on an expired token and never answers the request it cut short.
        SocialNetwork.OnAccessTokenExpired += network => { if (_isSyncing) Finish(); };
    }

    private static void StoreEvent(IEvent e)
    {
        var syncEvent = (BaseSyncEvent)e;
        GameDbController.Instance.PushUnsyncedEvent(syncEvent.EventId + string.Concat(syncEvent.Params.Select(p => "&" + p.Key + "=" + p.Value).ToArray()));
    }

    /// <summary>
    /// Does nothing while no network is signed in, or while a synchronisation runs.
    /// </summary>
    public void Synchronize()
    {
        if (_isSyncing || !SocialNetwork.Get.IsLoggedIn)
            return;
        _isSyncing = true;
        RemoteService.Autorize(SendProgress, Finish);
    }

    private void SendProgress()
    {
        var db = GameDbController.Instance;
        int lastEventId = 0;
        var events = db.GetUnsyncedEvents(ref lastEventId);
        var money = db.GetMoneyInfo();
        var inventory = db.GetFullInventory();
        var fields = new Dictionary<string, string>
        {
            { "levels", string.Join(";", db.GetUnsyncedLevelsInfos().Select(l => l.LevelId + ":" + l.Score + ":" + l.StarsCount).ToArray()) },
            { "money", money.Key.ToString() },
            { "money_synced", money.Value.ToString() },
            { "inventory", string.Join(";", inventory.Select(i => i.ItemId + ":" + i.Amount + ":" + i.LastSyncAmount).ToArray()) },
            { "events", string.Join("\n", events.ToArray()) }
        };
        new ServerRequest("player", "sync", fields, answer =>
        {
            db.SetLevelsToSynced();
            db.ClearUnsyncedEvents(lastEventId);
            db.UpdateLevelInfos(RemoteService.ParseLevels(answer["levels"] as ArrayList), true);
            // What changed here while the request ran stays on top of the server's amounts.
            var serverMoney = Convert.ToInt32(answer["money"]);
            db.UpdateMoney(serverMoney + db.GetMoney() - money.Key, serverMoney);
            foreach (DictionaryEntry item in JsonUtils.ForceGetHashtable(answer["inventory"]))
            {
                var itemId = item.Key.ToString();
                var sent = inventory.FirstOrDefault(i => i.ItemId == itemId).Amount;
                var serverAmount = Convert.ToInt32(item.Value);
                db.SetAmountInInventory(itemId, serverAmount + db.CountInInventory(itemId) - sent, serverAmount);
            }
            RemoteService.Synchronize(() => MailService.UpdateMail(Finish));
        }, Finish).Execute();
    }

    private void Finish()
    {
        _isSyncing = false;
        if (OnPlayerSynced != null)
            OnPlayerSynced();
    }
}
