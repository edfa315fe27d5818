/*
 * Sends each arena request to the web service. Each method builds the request data from an arena
 * id or a variant id, chooses the path and the answer type, and passes the caller's callback on.
 * Join and claim wrap that callback so the player's credit is loaded again after an Ok answer.
 */
using System;
using Com.Obdalio.Net;

namespace Com.Obdalio.WebService.Arena
{
	/// <summary>
	/// The arena requests of the web service; each answers with a Response whose Data is the
	/// request's list type.
	/// </summary>
	public static class ArenaService
	{
		public static void JoinArena(int arenaId, Action<Response> callback)
		{
			WSManager.Instance.Send<object>(WSPath.ArenaJoin, ArenaData(arenaId), LoadCredit(callback));
		}

		public static void ClaimRewardArena(int arenaId, Action<Response> callback)
		{
			WSManager.Instance.Send<object>(WSPath.ArenaClaim, ArenaData(arenaId), LoadCredit(callback));
		}

		public static void LoadMedal(int arenaId, Action<Response> callback)
		{
			WSManager.Instance.Send<ArenaMedalList>(WSPath.ArenaMedal, ArenaData(arenaId), callback);
		}

		public static void LoadArenaStatistics(Action<Response> callback)
		{
			WSManager.Instance.Send<ArenaStatisticList>(WSPath.ArenaStatistics, new RequestData(), callback);
		}

		public static void LoadLastSeasonTopRank(int variantId, Action<Response> callback)
		{
			WSManager.Instance.Send<ArenaStatisticsAccountList>(WSPath.ArenaLastSeasonTopRank, VariantData(variantId), callback);
		}

		public static void LoadCurrentSeasonTopRank(int variantId, Action<Response> callback)
		{
			WSManager.Instance.Send<ArenaRankList>(WSPath.ArenaCurrentSeasonTopRank, VariantData(variantId), callback);
		}

		public static void LoadCurrentSeasonLeaderboard(int variantId, Action<Response> callback)
		{
			WSManager.Instance.Send<ArenaRankList>(WSPath.ArenaCurrentSeasonLeaderboard, VariantData(variantId), callback);
		}

		/// <summary>The callback, after which the chips that the request changed are read again.</summary>
		private static Action<Response> LoadCredit(Action<Response> callback)
		{
			// The caller's callback runs first, so it sees the answer before Credit.Load starts.
			// For any code other than Ok, no reload is sent.
			return response =>
			{
				callback(response);
				if (response.Code == ResponseCode.Ok)
				{
					WSManager.Instance.Credit.Load();
				}
			};
		}

		private static RequestData ArenaData(int arenaId)
		{
			RequestData data = new RequestData();
			// Join, claim and medal all build their request data here, so they send the arena id
			// under the same field.
			data.AddField(WSField.ArenaId, arenaId);
			return data;
		}

		private static RequestData VariantData(int variantId)
		{
			RequestData data = new RequestData();
			// Sends one id, unlike LoadArenaRanks in ArenaInfoManager, which joins several
			// variants with commas under the same field.
			data.AddField(WSField.VariantId, variantId);
			return data;
		}
	}
}
