/*
 * Drives the menus through Play.Run and checks the animation lines, button states, labels and
 * server messages each step produces. Tabs are tested as a chain, so each step depends on the
 * panel the previous one left open. Product tests rely on update-product-data lines to mark items
 * as owned, and the shop test sets the static IAPButton.Paid flag, which the Play constructor
 * resets before the next test.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;
using Xunit;

/// <summary>Menu tabs, characters, skills, kits and boots, the shop.</summary>
public class MenuTests : Play
{
    /// <summary>
    /// Gives -1 when no button is active.
    /// </summary>
    private static int OnButton(GameObject[] buttons) => Array.FindIndex(buttons, b => b.activeSelf);
    [Fact]
    public void EachTabSwapsThePanelsOnceAndTheStoreOpensTheShop()
    {
        Run(PlayerData);
        // Panel 2 is the one open after PlayerData.
        int open = 2;
        // Each tuple names the tab, the panel it opens and the upper bar animation, where null
        // means the bar must not animate at all.
        foreach (var (tab, index, bar) in new[] { ("Player", 0, "PanelFadeIn"), ("Social", 4, "PanelFadeOut"), ("Skills", 1, "PanelFadeIn"), ("Shop", 3, null), ("Custom", 6, null), ("Match", 2, "PanelFadeOut") })
        {
            string shown = Run("tap GUIManager.MainMenu" + tab);
            // The old panel and its highlight fade out before the new ones fade in.
            Assert.Contains(Gui.Panels[open].name + " plays PanelOut\nSelectedHighlights[" + open + "] plays ImageFadeOut\n", shown);
            Assert.Contains(Gui.Panels[index].name + " plays PanelIn\nSelectedHighlights[" + index + "] plays ImageFadeIn\n", shown);
            if (bar == null)
                Assert.DoesNotContain("UpperBar", shown);
            else
                Assert.Contains("UpperBar plays " + bar, shown);
            // Tapping the tab that is already open prints nothing.
            Assert.Empty(Run("tap GUIManager.MainMenu" + tab));
            open = index;
        }

        // The open-store event opens the shop panel and makes panel 3 current, without a tab tap.
        Assert.Contains("ShopMenu plays PanelIn", Run("recv open-store"));
        Assert.Equal(3, Gui.currentPanel);
    }

    [Fact]
    public void ThePlayerTabPreviewsUnlocksAndSelectsCharacters()
    {
        Run(PlayerData, "tap GUIManager.MainMenuPlayer", "recv update-product-data {\"i\":\"char1\",\"l\":3}");
        // The skills text lists the four stats on separate lines, each at 1 for this character.
        Assert.Equal(new[] { "Player1", "Level 3", "Speed 1\nShot 1\nPass 1\nStamina 1" }, new[] { Gui.PlayerMenuPlayerName.text, Gui.PlayerMenuPlayerLevel.text, Gui.PlayerMenuPlayerSkills.text });
        Assert.Equal(0, OnButton(Gui.PlayerMenuButtons));

        Run("tap CustomizationManager.PlayerMenuPreviewCharacter 2");
        // Previewing character 2 swaps the name and level and shows its price 300 on the second
        // price label.
        Assert.Equal(new[] { "Player2", "Level 1", "300" }, new[] { Gui.PlayerMenuPlayerName.text, Gui.PlayerMenuPlayerLevel.text, Gui.PlayerMenuPriceLabel[1].text });
        // The unlock request names the product, level 1, price and currency shown in the preview.
        Assert.Contains("emit unlock-product {\"i\":\"char2\",\"l\":1,\"p\":300,\"c\":\"c2\"}", Run("tap CustomizationManager.UnlockCharacter"));
        // Both the server's select-player event and the select button send the previewed
        // character, 2.
        Assert.Contains("emit character-selection {\"c\":2}", Run("recv select-player"));
        Assert.Contains("emit character-selection {\"c\":2}", Run("tap NetworkManager.CharacterSelection"));

        Assert.Contains("emit get-products", Run("recv update-products"));
        // update-products requests the product list again and clears the ids held so far.
        Assert.Empty(Gui.ProductIDs);
    }

    [Theory]
    [InlineData("PlayerMenuPreviewCharacter 0", 0)]
    [InlineData("PlayerMenuPreviewCharacter 1", 1)]
    [InlineData("PlayerMenuPreviewCharacter 2", 2)]
    [InlineData("PreviewUniform 0", 0)]
    [InlineData("PreviewUniform 1", 1)]
    [InlineData("PreviewBoots 2", 2)]
    public void AnOwnedProductShowsSelectAndAnotherTheBuyButtonOfItsCurrency(string preview, int button)
    {
        // Only unif0 is marked owned here, so PreviewUniform 0 shows the select button at index 0.
        Run(PlayerData, "recv update-product-data {\"i\":\"unif0\",\"l\":1}", "tap GUIManager.MainMenuCustom", "tap CustomizationManager." + preview);
        // Character previews use the player menu buttons, uniform and boot previews the custom
        // menu buttons.
        GameObject[] buttons = preview.StartsWith("Player") ? Gui.PlayerMenuButtons : Gui.CustomCharacterButtons;
        // Single also fails if more or fewer than one button is active.
        Assert.Same(buttons[button], buttons.Single(b => b.activeSelf));
    }

    [Fact]
    public void TheSkillsTabUpgradesTheSelectedCharacterAndSelectsSkills()
    {
        Run(PlayerData, "recv update-product-data {\"i\":\"char1\",\"l\":3}", "tap GUIManager.MainMenuSkills");
        // At level 3 the upgrade price 1200 appears on the second price label.
        Assert.Equal(new[] { "Player1", "Level 3", "1200" }, new[] { Gui.SkillMenuPlayerName.text, Gui.SkillMenuPlayerLevel.text, Gui.SkillUpgradePriceLabel[1].text });
        Assert.Equal(0, OnButton(Gui.UpgradeCharacterButtons));
        Assert.Equal("char1", Gui.CharacterTransformSkillMenu.GetChild(0).GetComponent<CharacterCustomize>().ProductID);

        // The upgrade asks for the next level, 4, at the displayed price.
        Assert.Contains("emit upgrade-product {\"i\":\"char1\",\"l\":4,\"p\":1200,\"c\":\"c1\"}", Run("tap CustomizationManager.UpgradeCharacter"));
        for (int row = 1; row <= 3; row++)
            Assert.Contains("emit select-skill {\"s\":\"sk" + row + "\",\"i\":4}", Run("tap NetworkManager.SelectSkill" + row + " 4"));

        Run("recv update-product-data {\"i\":\"char1\",\"l\":4}", "recv player-upgraded");
        // Only after the server's product update and player-upgraded does the label show level 4.
        Assert.Equal("Level 4", Gui.SkillMenuPlayerLevel.text);
    }

    [Theory]
    [InlineData(0, "Level 1", "400", 1, 1, 1)]
    [InlineData(3, "Level 3", "1200", 3, 2, 2)]
    [InlineData(9, "Level 9", "6000", 5, 5, 4)]
    [InlineData(10, "Level 10", "6000", 5, 5, 5)]
    public void TheLevelSetsTheUpgradePriceAndTheTiersOpenInEachRow(int level, string label, string price, int row1, int row2, int row3)
    {
        Run(PlayerData, "recv update-product-data {\"i\":\"char1\",\"l\":" + level + "}", "tap GUIManager.MainMenuSkills");
        // Level 0 is shown as Level 1, and levels 9 and 10 share the price 6000.
        Assert.Equal(label, Gui.SkillMenuPlayerLevel.text);
        Assert.Equal(price, Gui.SkillUpgradePriceLabel[0].text);
        // Counts the interactable buttons of each skill row; the counts grow with the level, and
        // the third row opens its fifth tier only at level 10.
        Assert.Equal(new[] { row1, row2, row3 }, new[] { Gui.Skill1Buttons, Gui.Skill2Buttons, Gui.Skill3Buttons }.Select(row => row.Count(b => b.interactable)));
    }

    [Fact]
    public void EachSelectedSkillShowsTheImageThatItsButtonShows()
    {
        // The skill choices are changed to 1, 0, 1 so that rows differ from their index.
        Run(PlayerData.Replace("\"sk1\":0,\"sk2\":1,\"sk3\":2", "\"sk1\":1,\"sk2\":0,\"sk3\":1"), "tap GUIManager.MainMenuSkills");
        for (int row = 0; row < 3; row++)
        {
            // Each row owns 15 images, three per skill: row 2 with skill 1 selected starts at 15 *
            // 2 + 3 * 1 = 33.
            int first = 15 * row + 3 * Custom.SkillSelected[row];
            GameObject shown = Gui.SkillButtonImages.Skip(first).Take(3).Single(image => image.activeSelf);
            Assert.Same(shown.GetComponent<Image>().sprite, Gui.SelectedSkillsImages[row].sprite);
        }
    }

    [Fact]
    public void TheCustomTabTriesOnBuysAndSelectsKitsAndBoots()
    {
        Run(PlayerData, "tap GUIManager.MainMenuCustom");
        CharacterCustomize shown = Gui.CharacterTransformCustomMenu.GetChild(0).GetComponent<CharacterCustomize>();
        // The custom tab shows the CustomizationManager's own model under its slot.
        Assert.Same(Custom.CustomPlayer, shown);
        Assert.Equal("char1", shown.ProductID);

        Run("tap CustomizationManager.PreviewUniform 1");
        // Previewing a kit sets both textures to its index, so uniform 1 also shows boots texture
        // 1.
        Assert.Same(Custom.UnifTextures[1], shown.UniformMaterial.mainTexture);
        Assert.Same(Custom.BootTextures[1], shown.BootsMaterial.mainTexture);
        Assert.Equal("200", Gui.CustomCharacterPriceLabel[0].text);
        Assert.Contains("emit unlock-product {\"i\":\"unif1\",\"l\":1,\"p\":200,\"c\":\"c1\"}", Run("tap CustomizationManager.UnlockProduct"));
        // The selected kit index is sent as a string.
        Assert.Contains("emit select-unif {\"i\":\"1\"}", Run("tap NetworkManager.SelectProduct"));

        Run("tap CustomizationManager.PreviewBoots 2");
        // Previewing boots 2 moves the uniform texture to index 2 as well.
        Assert.Same(Custom.UnifTextures[2], shown.UniformMaterial.mainTexture);
        Assert.Same(Custom.BootTextures[2], shown.BootsMaterial.mainTexture);
        Assert.Contains("emit unlock-product {\"i\":\"boot2\",\"l\":1,\"p\":15,\"c\":\"c2\"}", Run("tap CustomizationManager.UnlockProduct"));
        // The server's select-product event selects the previewed boots, as the select button did
        // the kit.
        Assert.Contains("emit select-boot {\"i\":\"2\"}", Run("recv select-product"));
    }

    [Fact]
    public void TheShopBuysPacksForGemsAndRealMoneyOnlyWhenPaid()
    {
        Run(PlayerData, "tap GUIManager.MainMenuShop", "recv insufficient-funds {\"m\":\"Not enough gems\"}", "recv purchase-success {\"m\":\"Thanks\"}");
        Assert.Equal(new[] { "Not enough gems", "Thanks" }, new[] { Gui.PurchaseWarning.text, Gui.PurchaseSuccess.text });
        // A gem purchase request also clears both the warning and the success text.
        Assert.Contains("emit market-purchase {\"p\":\"pack-b\"}", Run("tap StoreManager.Cur2Purchase pack-b"));
        Assert.Equal(new[] { "", "" }, new[] { Gui.PurchaseWarning.text, Gui.PurchaseSuccess.text });

        string[] products = Engine.Live.OfType<IAPButton>().Select(b => b.productId).ToArray();
        // Exactly four purchase buttons exist in the live scene.
        Assert.Equal(4, products.Length);
        foreach (string product in products)
        {
            string shown = Run("buy " + product);
            // While IAPButton.Paid is false every purchase fails as unpaid and nothing reaches the
            // server.
            Assert.Contains("failed: unpaid", shown);
            Assert.DoesNotContain("emit", shown);
        }

        IAPButton.Paid = true;
        foreach (var (product, pack) in products.Zip(new[] { "pack-a", "pack-b", "pack-c", "pack-d" }))
            Assert.Contains("emit market-purchase {\"p\":\"" + pack + "\"}", Run("buy " + product));
        int before = Shown.Length;
        // A product the store does not know is only logged and sends nothing.
        Engine.Live.OfType<StoreManager>().First().Fulfill(new Product("unknown"));
        Assert.StartsWith("log ", Shown.Substring(before));
        Assert.DoesNotContain("emit", Shown.Substring(before));
    }
}
