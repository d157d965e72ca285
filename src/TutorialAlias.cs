// The ITutorial callbacks in the global namespace name their parameter `Tutorial.Module`
// (e.g. CCountrySelect.cs, HighlightCustomDismiss.cs, CGSGeneSubScreen.cs) with only
// `using BravoVel;`, which does not bring in the nested namespace BravoVel.Tutorial.
// This alias makes `Tutorial` mean that namespace in every file of the game.
global using Tutorial = BravoVel.Tutorial;
