/*
 * Saves a life tile pile and a player into the save file through SaveGame, reads them back, and
 * checks that saving the loaded objects again gives the same bytes. The other two tests call
 * ModeRetire's scoring directly on a built player. All the code runs on the app's UI thread
 * through the shared fixture, and the save test deletes the save file both before and after.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using GameOfLife.Life;
using Xunit;

/// <summary>
/// The save format (a save written through SaveGame and read back gives the same bytes) and the
/// retirement scoring (net worth, life tiles, the largest reserved token).
/// </summary>
[Collection("Phone")]
public class SaveAndScoreTests
{
    private readonly PhoneFixture phone;

    public SaveAndScoreTests(PhoneFixture phone)
    {
        this.phone = phone;
    }

    /// <summary>
    /// The character's name doubles as the player's name; index 1 and 0 are passed as given.
    /// </summary>
    private static Player NewPlayer(bool ai, Player.Character character)
    {
        Car car = new Car();
        Player player = new Player();
        player.init(1, character.ToString(), 0, ai, false, ref car, character);
        return player;
    }

    [Fact]
    public void SaveWrittenAndReadBackIsEqual()
    {
        phone.Invoke(() =>
        {
            // No save yet: the first save of a game must create the file.
            SaveGame.deleteSaveFile();
            LifeCardPile pile = new LifeCardPile();
            pile.init();
            pile.drawOne();
            Player player = NewPlayer(false, Player.Character.kMary);
            player.transactCash(123456);
            player.borrow(2);
            player.addLifeCard(new LifeCard(40000));
            player.addLifeCard(new LifeCard(10000));
            player.buyHouse(HouseCard.create(3));
            player.setInvestment(7);
            player.addEvent(new Event(2, (int)Event.EventType.kRetired, 1));
            player.retire(1);

            SaveGame save = new SaveGame();
            save.init(false);
            BinaryWriter writer = save.getDataWriter();
            pile.save(writer);
            player.save(writer);
            save.flushToDisk();

            SaveGame load = new SaveGame();
            load.init(false);
            load.readFromDisk();
            BinaryReader reader = load.getDataReader();
            // The whole file is copied out first and the position rewound, so the same stream is
            // then read into objects.
            byte[] written = new byte[reader.BaseStream.Length];
            reader.BaseStream.ReadExactly(written);
            reader.BaseStream.Position = 0;
            LifeCardPile pile2 = new LifeCardPile();
            pile2.load(reader);
            Player player2 = new Player();
            player2.load(reader, new Car());
            // The loaded pile and player must consume the stream to its end, so nothing written is
            // left unread.
            Assert.Equal(reader.BaseStream.Length, reader.BaseStream.Position);
            reader.Close();

            MemoryStream again = new MemoryStream();
            BinaryWriter writer2 = new BinaryWriter(again);
            pile2.save(writer2);
            player2.save(writer2);
            // Writing the loaded pile and player again must reproduce the file byte for byte. The
            // pile holds 24 tiles after the one drawn.
            Assert.Equal(written, again.ToArray());
            Assert.Equal(24, pile2.getNumCards());
            Assert.Equal(player.getCash(), player2.getCash());
            Assert.Equal(2, player2.getNumLifeCards());
            Assert.True(player2.isRetired());
            SaveGame.deleteSaveFile();
        });
    }

    [Fact]
    public void NetWorthAtRetirementCountsCashKidsHouseLoansAndLifeTiles()
    {
        phone.Invoke(() =>
        {
            Player player = NewPlayer(false, Player.Character.kBob);
            player.transactCash(190000);                       // 200000 cash
            player.buyHouse(HouseCard.create(1));              // 100000 house, paid from cash
            player.borrow(2);                                  // +40000 cash, 50000 to repay
            int[] occupants = player.getCarOccupants();
            occupants[1] = Player.kFemale;                     // the spouse is no kid
            occupants[2] = Player.kMale;
            occupants[3] = Player.kFemale;
            player.addLifeCard(new LifeCard(50000));
            player.addLifeCard(new LifeCard(20000));

            // 140000 + 2 * 10000 + 100000 - 50000
            Assert.Equal(210000, ModeRetire.calcNetWorth(player, false));
            // Counting life tiles adds 50000 + 20000 to the 210000.
            Assert.Equal(280000, ModeRetire.calcNetWorth(player, true));
        });
    }

    [Fact]
    public void MillionaireEstatesTakesTheLargestReservedToken()
    {
        phone.Invoke(() =>
        {
            Player player = NewPlayer(false, Player.Character.kJohn);
            LifeCard first50 = new LifeCard(50000);
            List<LifeCard> tokens = new List<LifeCard> { new LifeCard(20000), first50, new LifeCard(50000), new LifeCard(10000) };

            // Of the two 50000 tokens, the first in the list is taken (checked by reference) and
            // removed, leaving the others in their order.
            ModeRetire.takeLargestLifeToken(player, tokens);
            Assert.Same(first50, player.getLifeCards()[0]);
            Assert.Equal(new[] { 20000, 50000, 10000 }, tokens.ConvertAll(t => t.m_denom).ToArray());

            List<LifeCard> none = new List<LifeCard>();
            // An empty list leaves the player with only the one tile taken before.
            ModeRetire.takeLargestLifeToken(player, none);
            Assert.Equal(1, player.getNumLifeCards());
        });
    }
}
