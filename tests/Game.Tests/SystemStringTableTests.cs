/*
 * Tests the table that maps eSystemStringType keys to text for each language. Each table is built
 * with Initialize and then LoadDB from the local StreamingAssets data, read back by language and
 * passed through its byte form. The tests share the static SGT.Global settings, so the constructor
 * resets the data path and load type each time.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit runs the tests of one named collection one at a time, so these tests do not race on
/// SGT.Global.
/// </summary>
[Collection("Engine")]
public class SystemStringTableTests
{
    public SystemStringTableTests()
    {
        // The build copies src/StreamingAssets (SystemString.sql) to Data/StreamingAssets.
        Application.streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "Data", "StreamingAssets");
        SGT.Global.TableLoadType = eTableLoadType.Local_DB;
    }

    static SystemStringTable LoadTable()
    {
        SystemStringTable table = new SystemStringTable();
        table.Initialize();
        table.LoadDB();
        return table;
    }

    [Fact]
    public void AnswersTheCurrentLanguageColumn()
    {
        SystemStringTable table = LoadTable();
        // Adding the row after loading lets the assertions below show which language column
        // GetString picks for the current Global language.
        table.AddSystemStringData(1, new SystemStringData { iStringID = 1, strCategory = "Test", strKO = "ko", strEN = "en", strJA = "ja" });
        eLanguage language = SGT.Global.Language;
        try
        {
            SGT.Global.Language = eLanguage.KO;
            Assert.Equal("ko", table.GetString(eSystemStringType.System_Language));
            SGT.Global.Language = eLanguage.JA;
            Assert.Equal("ja", table.GetString(eSystemStringType.System_Language));
            // A language with no column in the row, here DE, is expected to give an empty string
            // rather than throw.
            SGT.Global.Language = eLanguage.DE;
            Assert.Equal("", table.GetString(eSystemStringType.System_Language));
            SGT.Global.Language = eLanguage.EN;
            Assert.Equal("en", table.GetString(eSystemStringType.System_Language));
            Assert.Equal("1.5K per tap", string.Format(table.GetString(eSystemStringType.Common_3000002), "1.5K"));
            Assert.Equal("", table.GetString(eSystemStringType.Common_3000001));
        }
        finally
        {
            // Restoring the language stops the change from leaking into other tests that read
            // SGT.Global.
            SGT.Global.Language = language;
        }
    }

    [Fact]
    public void BytesRoundTrip()
    {
        byte[] bytes = LoadTable().GetBytesTable();
        SystemStringTable copy = new SystemStringTable();

        Assert.True(copy.LoadBytesTable(bytes));
        Assert.Equal("Yuna's double income bonus is ready!", copy.GetString(eLanguage.JA, eSystemStringType.Tutorial_2000006));
        // Writing the loaded copy back out must give the same bytes, so the byte form keeps
        // everything the copy read.
        Assert.Equal(bytes, copy.GetBytesTable());
    }

    [Fact]
    public void GgUtilReadsTheTableOfTheStartedGlobalManager()
    {
        SGT.Global.Language = eLanguage.EN;

        Assert.Equal("{0} per tap", GgUtil.GetSystemString(eSystemStringType.Common_3000002));
        Assert.Equal("", GgUtil.GetSystemString(eSystemStringType.Common_3000001));
    }

    [Fact]
    public void GgUtilClearDelegateSubscribersLeavesNoSubscriber()
    {
        int calls = 0;
        Action action = () => calls++;
        action += () => calls++;

        GgUtil.ClearDelegateSubscribers(ref action);
        Assert.Null(action);
    }
}
