/*
 * Runs the example in a process of its own under an English LANG, using the shipped files in its
 * output folder, and looks for whole printed lines.
 */
using Xunit;

namespace CustomCrusher.Tests;

public class StartTests
{
    [Fact]
    public void StartingWithTheShippedFilesInEnglishNamesTheLargeCrusher()
    {
        string output = TestMod.RunExample("en_US.UTF-8");

        Assert.Contains("Name: Large Crusher\n", output);
        Assert.Contains("Description: An efficient large crusher with 70 times the processing capacity of the large crusher.\n", output);
        Assert.Contains("CustomTitaniumOreCrushingT2: 263 TitaniumOre -> 263 TitaniumOreCrushed, 30 s\n", output);
        Assert.Contains("Icon sprite: CustomCrusher_Icon 64 x 64\n", output);
        // The texture's name is empty, so two spaces follow the colon.
        Assert.Contains("Icon texture:  64 x 64\n", output);
    }
}
