using protocol.Task;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Common.Message;
using Assets.Scripts.Controller.Activity.Arcade;
using Assets.Scripts.Controller.Partner;
using Assets.Scripts.Model.PartnerMod;
using Assets.Scripts.Model.TreasureMod;
using DataTable;
using Galaxy.Plugin.Models.Proto;
using protocol.Seer;
using Protocol;
using SocketProto;
using Variant = protocol.Variant;
using Assets.Scripts.Common.UI;
using SevenZipLibrary;
using Assets.Scripts.Common.Struct;
using UnityEngine.EventSystems;
using Assets.Scripts.Common.Socket;

/// <summary>
/// Declared without an access modifier, so it is internal: only code in the same assembly can
/// create or read this event.
/// </summary>
class Event_ArcadeMatched:EventParam
{
	/// <summary>
	/// Defaults to zero until the sender sets it.
	/// </summary>
	public int id;
	public BattleScene bs;
}
