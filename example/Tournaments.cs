/*
 * Builds the tournament menu from a fixed table of six tournaments and lazily builds the
 * end-of-tournament popup template. Each table entry becomes one page of the list. A page is a
 * TournamentButton with its start button and texts, plus a TournamentData holding the player
 * character, opponents, round counts, difficulties, levels and loading quotes for every match.
 * Pages sit 700 units apart along x under one TournamentList, whose left and right buttons send
 * scroll with -1 and 1. The popup is kept in a static field, so its template is made only on the
 * first call.
 */
using System.Linq;
using UnityEngine;

/// <summary>The tournament menu: six tournaments, each unlocking its locked player character.</summary>
public static partial class Scenes
{
    /// <summary>
    /// Holds the popup template once the first TournamentPopup call has made it; each later call
    /// returns it.
    /// </summary>
    static Transform tournamentPopup;

    /// <summary>
    /// Holds one tournament's setup. opponents, rounds, difficulties and quotes are parallel arrays
    /// indexed by match, and each entry keeps them the same length (Iron Curtain Cup has three of
    /// each).
    /// </summary>
    struct Tournament
    {
        public string name;
        public CharacterNames player;
        public CharacterNames[] opponents;
        public int[] rounds, difficulties;
        public string[] quotes;
    }

    /// <summary>
    /// The array index becomes the tournament id, the rank requirement and the reward factor in
    /// TournamentMenuScene, so reordering entries changes all three.
    /// </summary>
    static readonly Tournament[] tournaments =
    {
        new Tournament { name = "Border Skirmish", player = CharacterNames.Abraham, opponents = new[] { CharacterNames.Kim, CharacterNames.Adolf },
            rounds = new[] { 1, 1 }, difficulties = new[] { 10, 20 }, quotes = new[] { "Every campaign begins with a single punch.", "Hold the line!" } },
        new Tournament { name = "Summit Brawl", player = CharacterNames.Mahatma, opponents = new[] { CharacterNames.Adolf, CharacterNames.Abraham },
            rounds = new[] { 1, 2 }, difficulties = new[] { 20, 30 }, quotes = new[] { "Talks have failed.", "The summit ends here." } },
        new Tournament { name = "Iron Curtain Cup", player = CharacterNames.Winston, opponents = new[] { CharacterNames.Kim, CharacterNames.Mahatma, CharacterNames.Adolf },
            rounds = new[] { 1, 2, 2 }, difficulties = new[] { 30, 40, 50 }, quotes = new[] { "Never surrender.", "Keep calm and punch on.", "The final stand." } },
        new Tournament { name = "Parade of Fists", player = CharacterNames.Josif, opponents = new[] { CharacterNames.Winston, CharacterNames.Abraham, CharacterNames.Kim },
            rounds = new[] { 2, 2, 2 }, difficulties = new[] { 40, 50, 60 }, quotes = new[] { "March on!", "The crowd is watching.", "Victory or exile." } },
        new Tournament { name = "World Congress", player = CharacterNames.Abraham, opponents = new[] { CharacterNames.Josif, CharacterNames.Winston, CharacterNames.Mahatma },
            rounds = new[] { 2, 2, 3 }, difficulties = new[] { 50, 60, 70 }, quotes = new[] { "Order in the hall!", "A vote of no confidence.", "One chair remains." } },
        new Tournament { name = "Supreme Showdown", player = CharacterNames.Mahatma, opponents = new[] { CharacterNames.Adolf, CharacterNames.Kim, CharacterNames.Josif, CharacterNames.Winston },
            rounds = new[] { 2, 2, 3, 3 }, difficulties = new[] { 60, 70, 80, 90 }, quotes = new[] { "The last tournament.", "No allies left.", "History is watching.", "Only one can rule." } },
    };

    static void RegisterTournaments() => Engine.RegisterScene("tournamentMenu", TournamentMenuScene);

    /// <summary>The popup that the match-over screen shows when a tournament is won or lost.</summary>
    static Transform TournamentPopup()
    {
        if (tournamentPopup != null) return tournamentPopup;
        // Engine.Template takes the popup out of the scene, so it exists only as the source that
        // Instantiate copies.
        GameObject popup = Engine.Template(Build.Obj("TournamentPopup"));
        var end = popup.AddComponent<TournamentEndScreen>();
        // The caption sits at y 320 and the message 30 units below it.
        end.captionText = Build.Text("TournamentCaption", popup.transform, 0, 320);
        end.messageText = Build.Text("TournamentMessage", popup.transform, 0, 290);
        // This one assignment both fills the cache and returns the transform.
        return tournamentPopup = popup.transform;
    }

    static void TournamentMenuScene()
    {
        Build.GuiCamera();
        Build.Obj("TournamentMenu").AddComponent<TournamentMenu>();
        GameObject listObject = Build.Obj("TournamentList", null, 512, 420);
        var list = listObject.AddComponent<TournamentList>();
        listObject.AddComponent<TournamentCounter>();
        for (int id = 0; id < tournaments.Length; id++)
        {
            Tournament t = tournaments[id];
            // Pages are laid out along x: tournament 0 at 0 and tournament 5 at 3500, relative to
            // the list.
            GameObject go = Build.Obj("Tournament" + id, listObject.transform, id * 700, 0);
            var button = go.AddComponent<TournamentButton>();
            button.tournamentID = id;
            button.button = Build.Button("Tournament" + id + "Start", go.transform, 0, -160, go, "startTournament", "", "START");
            button.captionText = Build.Text("Tournament" + id + "Name", go.transform, 0, 160);
            // The bio is only the match count, for example "4 matches" for Supreme Showdown.
            button.bioText = Build.Text("Tournament" + id + "Bio", go.transform, 0, 120, t.opponents.Length + " matches");
            button.rankText = Build.Text("Tournament" + id + "Rank", go.transform, 0, -60);
            button.rewardText = Build.Text("Tournament" + id + "Reward", go.transform, 0, -100);
            button.passedSprite = Build.Sprite("Tournament" + id + "Passed", go.transform, 120, 40, "passed");
            var data = go.AddComponent<TournamentData>();
            data.playerCharacterPicture = Build.Sprite("Tournament" + id + "Character", go.transform, 0, 40, Characters);
            data.playerCharacter = t.player;
            data.tournamentName = t.name;
            // The rank requirement equals the id, so it runs from 0 for Border Skirmish to 5 for
            // Supreme Showdown.
            data.rankRequirement = id;
            // Worked example: id 0 gives a reward of 5 and id 5 gives 30.
            data.reward = 5 * (id + 1);
            data.matchCount = t.opponents.Length;
            // These arrays are assigned by reference, not copied, so anything that changes them
            // through data also changes the static table for every later build of this scene.
            data.roundCounts = t.rounds;
            // Levels cycle through Arenas by match index and ignore the opponent. With three
            // arenas, a four-match tournament gets arenas 0, 1, 2, 0. An empty Arenas would throw
            // here, because the modulo would divide by zero.
            data.levels = t.opponents.Select((o, i) => Arenas[i % Arenas.Length]).ToArray();
            data.opponents = t.opponents;
            data.difficulties = t.difficulties;
            data.loadingScreenTexts = t.quotes;
        }
        list.leftButton = Build.Button("ScrollLeft", null, 80, 420, listObject, "scroll", "-1", "<", 60);
        list.rightButton = Build.Button("ScrollRight", null, 944, 420, listObject, "scroll", "1", ">", 60);
        Build.Back("mainMenu");
    }
}
