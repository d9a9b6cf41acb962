/*
 * Two plain holders. GameStateObj pairs a GameState with JSON data, and NetSendObj bundles a byte
 * message, its NetCommand and a callback that takes JsonData.
 */
using UnityEngine;
using System;

public class GameStateObj
{
		public GameState state;
		public LitJson.JsonData data;
		
		public GameStateObj (GameState s, LitJson.JsonData d)
		{
				this.state = s;
				this.data = d;
		}
}

public class NetSendObj
{
		public byte[] msg;
		public NetCommand command;
		public Action<LitJson.JsonData> func;
		
		public NetSendObj (byte[] m, NetCommand c, Action<LitJson.JsonData> f)
		{
				this.msg = m;
				this.command = c;
				this.func = f;
		}
}
