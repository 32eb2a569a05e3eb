/*
 * Scores a game from engine messages. TilesMatched adds the current match points to both the level
 * score and the running game score, LevelStarted clears the level counters, and StartNewGame
 * resets everything and loads the default bonus and match points. On a GameOver that carries
 * arguments, the time bonus times the remaining seconds is added to the game score, and a
 * ScoreSummary follows the ScoreUpdated. Save and Load round-trip all five counters as a JSON
 * dictionary of ints.
 */
using Daedalus.Main;
using Daedalus.Main.SaveGame;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace EvriVo.Manager.GameBoard
{
    /// <summary>
    /// Keeps a per-level score and a running game score, and reports them in ScoreUpdated and
    /// ScoreSummary messages.
    /// </summary>
    public class ScoreManager : GameObject, ISaveable
    {
        /// <summary>
        /// Points per remaining second. StartNewGame copies this into _curTimeBonus, and
        /// TimeBonusChanged can later replace it.
        /// </summary>
        const int _defaultTimeBonus = 10;
        const int _defaultMatchPoints = 10;

        /// <summary>
        /// Match points and time bonus stay 0 until StartNewGame loads the defaults.
        /// </summary>
        int _curScore = 0, _gameScore = 0, _curMatchCount = 0, _curTimeBonus = 0, _curMatchPoints = 0;

        public ScoreManager(EvriVo_Manager engine) : base(engine)
        {
        }

        public string Name { get { return "ScoreManager"; } }

        public string Save()
        {
            // The keys must match the ones Load reads back, because Load indexes each key directly
            // and throws on a missing one.
            return JsonConvert.SerializeObject(new Dictionary<string, int>() { { "CurScore", _curScore }, { "GameScore", _gameScore }, { "CurMatchCount", _curMatchCount }, { "CurTimeBonus", _curTimeBonus }, { "CurMatchPoints", _curMatchPoints } });
        }

        public void Load(string data)
        {
            Dictionary<string, int> counters = JsonConvert.DeserializeObject<Dictionary<string, int>>(data);
            _curScore = counters["CurScore"];
            _gameScore = counters["GameScore"];
            _curMatchCount = counters["CurMatchCount"];
            _curTimeBonus = counters["CurTimeBonus"];
            _curMatchPoints = counters["CurMatchPoints"];
            // Listeners are told only the restored game score. The level score appears only in a
            // later ScoreSummary.
            _engine.Disbatch("ScoreManager", "All", "ScoreUpdated", new Dictionary<string, object>() { { "Score", _gameScore } });
        }

        public override void Message(MessageArgs msgArgs)
        {
            if (msgArgs == null)
                return;

            // Only the level counters reset here, so _gameScore keeps adding up across levels
            // until StartNewGame.
            if(msgArgs.From == "GameBoard" && msgArgs.Title == "LevelStarted")
            {
                _curMatchCount = 0;
                _curScore = 0;
            }

            if(msgArgs.From == "Manager" && msgArgs.Title =="StartNewGame")
            {
                _curScore = 0;
                _gameScore = 0;
                _curTimeBonus = _defaultTimeBonus;
                _curMatchPoints = _defaultMatchPoints;
                _curMatchCount = 0;
                _engine.Disbatch("ScoreManager", "All", "ScoreUpdated", new Dictionary<string, object>() { { "Score", _gameScore } });
            }

            if (msgArgs.From == "GameBoard" && msgArgs.Title == "TilesMatched")
            {
                // Under the defaults each match adds 10, so three matches give 30 to both the
                // level score and the game score.
                _curMatchCount++;
                _curScore += _curMatchPoints;
                _gameScore += _curMatchPoints;
                _engine.Disbatch("ScoreManager", "All", "ScoreUpdated", new Dictionary<string, object>() { { "Score", _gameScore } });
            }

            // The messages above need no arguments; the ones below read Args, so an empty Args
            // stops here.
            if (msgArgs.Args == null || msgArgs.Args.Count < 1)
                return;

            if (msgArgs.From == "GameBoard" && msgArgs.Title == "GameOver")
            {
                GameOverState state = (GameOverState)msgArgs.Args["GameOverState"];
                int timeRemaining = (int)msgArgs.Args["TimeRemaining"];

                // The bonus is paid per remaining second: 30 s at bonus 10 adds 300, and with a
                // level score of 80 the summary reports LevelScore 380.
                int timeScore = _curTimeBonus * timeRemaining;

                // The bonus goes into the game score only. _curScore keeps just the level's match
                // points, and LevelScore is summed for the summary without being stored.
                _gameScore += timeScore;
                _engine.Disbatch("ScoreManager", "All", "ScoreUpdated", new Dictionary<string, object>() { { "Score", _gameScore } });
                _engine.Disbatch("ScoreManager", "All", "ScoreSummary", new Dictionary<string, object>() { { "CurScore", _curScore }, { "TimeBonus", timeScore }, { "LevelScore", _curScore + timeScore }, { "Score", _gameScore } });

            }
            else if (msgArgs.From == "Manager" && msgArgs.Title == "TilePointsChanged")
            {
                // The new value applies only to later matches. Points already earned are not
                // recomputed.
                _curMatchPoints = (int)msgArgs.Args["TilePoints"];

            }
            else if (msgArgs.From == "Manager" && msgArgs.Title == "TimeBonusChanged")
            {
                _curTimeBonus = (int)msgArgs.Args["TimeBonus"];
            }
        }
    }
}
