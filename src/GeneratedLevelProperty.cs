/*
 * Turns a gameplay mode, and in Career a level number, into limits for generated levels: how many
 * ingredients one order may hold, how many characters appear, and how many ingredients and side
 * foods are unlocked. Each value is fixed once in the constructor by chains of level thresholds.
 * For example, Career level 23 gives 7 ingredients per order, 4 characters, 9 unlocked ingredients
 * and 1 side food.
 */
using UnityEngine;

public class GeneratedLevelProperty {
    public int MaxNumberOfIngredientsPerOrder { get; private set; }
    public int MaxNumberOfCharacters { get; private set; }
    public int NumberOfUnlockedIngredients { get; private set; }
    public int NumberOfUnlockedSideFoods { get; private set; }

    public GeneratedLevelProperty (GlobalVariables.GamePlayMode mode, int level) {
        switch (mode) {
            // Unlocks the Career maximum of 14 ingredients and 4 side foods, but sets no per-order
            // or character limit, so both stay at 0.
            case GlobalVariables.GamePlayMode.ChefChampionship:
                Debug.Log("Chef Championship MODE".Colored(Colors.cyan));
                NumberOfUnlockedIngredients = 14;
                NumberOfUnlockedSideFoods = 4;
                break;
            case GlobalVariables.GamePlayMode.Career:
                // The per-order cap grows by one every 10 levels, from 5 below level 10 up to 10
                // from level 50.
                if (level < 10) {
                    MaxNumberOfIngredientsPerOrder = 5;
                } else if (level < 20) {
                    MaxNumberOfIngredientsPerOrder = 6;
                } else if (level < 30) {
                    MaxNumberOfIngredientsPerOrder = 7;
                } else if (level < 40) {
                    MaxNumberOfIngredientsPerOrder = 8;
                } else if (level < 50) {
                    MaxNumberOfIngredientsPerOrder = 9;
                } else {
                    MaxNumberOfIngredientsPerOrder = 10;
                }

                // Characters start at 2 below level 5, then grow by one every 10 levels (at 5, 15,
                // 25…), reaching 7 from level 45.
                if (level < 5) {
                    MaxNumberOfCharacters = 2;
                } else if (level < 15) {
                    MaxNumberOfCharacters = 3;
                } else if (level < 25) {
                    MaxNumberOfCharacters = 4;
                } else if (level < 35) {
                    MaxNumberOfCharacters = 5;
                } else if (level < 45) {
                    MaxNumberOfCharacters = 6;
                } else {
                    MaxNumberOfCharacters = 7;
                }

                // Unlocked ingredients are 5 below level 10, then one more every 4 levels, capped
                // at 14 from level 42.
                if (level < 10) {
                    NumberOfUnlockedIngredients = 5;
                } else if (level < 14) {
                    NumberOfUnlockedIngredients = 6;
                } else if (level < 18) {
                    NumberOfUnlockedIngredients = 7;
                } else if (level < 22) {
                    NumberOfUnlockedIngredients = 8;
                } else if (level < 26) {
                    NumberOfUnlockedIngredients = 9;
                } else if (level < 30) {
                    NumberOfUnlockedIngredients = 10;
                } else if (level < 34) {
                    NumberOfUnlockedIngredients = 11;
                } else if (level < 38) {
                    NumberOfUnlockedIngredients = 12;
                } else if (level < 42) {
                    NumberOfUnlockedIngredients = 13;
                } else {
                    NumberOfUnlockedIngredients = 14;
                }

                // Side foods are none before level 6 and one until level 46, then one more every 4
                // levels, up to 4 from level 54.
                if (level < 6) {
                    NumberOfUnlockedSideFoods = 0;
                } else if (level < 46) {
                    NumberOfUnlockedSideFoods = 1;
                } else if (level < 50) {
                    NumberOfUnlockedSideFoods = 2;
                } else if (level < 54) {
                    NumberOfUnlockedSideFoods = 3;
                } else {
                    NumberOfUnlockedSideFoods = 4;
                }
                break;
            // Uses the top values for ingredients, side foods and per-order cap;
            // MaxNumberOfCharacters stays 0.
            case GlobalVariables.GamePlayMode.TimeAttack:
                NumberOfUnlockedIngredients = 14;
                NumberOfUnlockedSideFoods = 4;
                MaxNumberOfIngredientsPerOrder = 10;
                break;
        }
    }
}
