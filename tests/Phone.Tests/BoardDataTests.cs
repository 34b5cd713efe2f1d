using System.Collections.Generic;
using System.Linq;
using GameOfLife.Life;
using Microsoft.Xna.Framework.Graphics;
using Xunit;

/// <summary>
/// The board's data as the game reads it: Data/lifeBoard.txt through Board's own loader (with the
/// splines that place the spaces), and the model lists through the app's ContentManager.
/// </summary>
[Collection("Phone")]
public class BoardDataTests
{
    private readonly PhoneFixture phone;

    public BoardDataTests(PhoneFixture phone)
    {
        this.phone = phone;
    }

    // After the launcher's first loading, whose worker thread also reads content.
    private void WaitForFirstLoading()
    {
        Assert.True(phone.WaitFor(() => !LifeEngine.Instance.IsFirstLoading, 60));
    }

    private BoardSpace[] LoadBoard()
    {
        WaitForFirstLoading();
        return phone.Invoke(() =>
        {
            Board.Instance.LoadData();
            return Board.Instance.m_spaces;
        });
    }

    [Fact]
    public void BoardLoaderReadsEverySpaceWithTheKindsAtTheFixedIndices()
    {
        BoardSpace[] spaces = LoadBoard();

        Assert.Equal(153, spaces.Length);
        Assert.All(spaces, s => Assert.NotNull(s));
        Assert.Equal(Enumerable.Range(0, 153), spaces.Select(s => s.m_id));
        Assert.Equal(BoardSpace.SpaceType.kBorrowMoney, spaces[0].m_spaceType);
        Assert.Equal(BoardSpace.SpaceType.kNullSpace, spaces[12].m_spaceType);
        Assert.Equal(ModeBranchNew.BranchType.eSchoolContinue, spaces[53].m_branchType);
        Assert.Equal(ModeBranchNew.BranchType.eCareerPayRise, spaces[68].m_branchType);
        Assert.Equal(ModeBranchNew.BranchType.eFamilyContinue, spaces[91].m_branchType);
        Assert.Equal(ModeBranchNew.BranchType.eSafeRisky, spaces[120].m_branchType);
        Assert.Equal(new[] { 125 }, spaces.Where(s => s.m_endTrialSpace).Select(s => s.m_id));
        Assert.Equal(BoardSpace.SpaceType.kRetire, spaces[152].m_spaceType);
        // The splines gave each space a place on the board and a stretch of path for the car.
        Assert.All(spaces, s => Assert.NotEqual(int.MaxValue, s.m_WorldPosition.X));
        Assert.All(spaces, s => Assert.NotNull(s.m_CarPath));
    }

    [Fact]
    public void EveryRouteRejoinsAndEndsAtRetirement()
    {
        BoardSpace[] spaces = LoadBoard();

        // Both starts and both sides of every fork (m_parm is the other way) run on to the retire
        // space, which ends the board; no route loops.
        var starts = new List<int> { 0, 12 };
        starts.AddRange(spaces.Where(s => s.m_spaceType == BoardSpace.SpaceType.kBranch || s.m_spaceType == BoardSpace.SpaceType.kBranchOrPay50K).Select(s => s.m_parm));
        foreach (int start in starts)
        {
            int i = start, steps = 0;
            while (spaces[i].m_nextSpace != -1 && steps++ < 153)
            {
                i = spaces[i].m_nextSpace;
            }
            Assert.Equal(152, i);
        }
        // Eloping walks on to the wedding space (Board.tick's kEloping loops until it finds one).
        BoardSpace elope = spaces.Single(s => s.m_spaceType == BoardSpace.SpaceType.kElope);
        int j = elope.m_id;
        while (spaces[j].m_spaceType != BoardSpace.SpaceType.kGetMarried && spaces[j].m_nextSpace != -1)
        {
            j = spaces[j].m_nextSpace;
        }
        Assert.Equal(BoardSpace.SpaceType.kGetMarried, spaces[j].m_spaceType);
    }

    [Fact]
    public void ModelListsLoadThroughTheModelGroups()
    {
        WaitForFirstLoading();
        phone.Invoke(() =>
        {
            var content = phone.App.Content;
            var models = new ModelGroup();
            models.LoadAssets(content, "ingame/models");
            var rigged = new RiggedModelGroup();
            rigged.LoadAssets(content, "ingame/riggedModels");

            Assert.NotEmpty(models.modelsData);
            Assert.Equal(models.modelsData.Length, models.models.Count(m => m != null));
            Assert.Equal(rigged.modelsData.Length - 1, rigged.models.Count);
            // Entry 0 is the snowman's hands; DrawSnowmanHands draws them on the model standing
            // where they stand.
            Assert.Contains(rigged.modelsData.Skip(1), m => m.Pos == rigged.modelsData[0].Pos);
            // Board.draw takes the water, river and pool effects from mesh parts 49, 30 and 61.
            Assert.True(content.Load<Model>("ingame/models/boardpieces").Meshes[0].MeshParts.Count > 61);
        });
    }
}
