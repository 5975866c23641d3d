/*
 * Holds the sound-bank cue names for the guitar samples, plus factory methods that wrap them into
 * game sounds. Each factory builds a new sound object from the game's sound bank and sound
 * manager; SimpleSound is given one cue, while VariableSound is given an array of alternative cues
 * and the shared CursedGame.Random. The float argument after the cues is 0.25, 0.5 or 1 depending
 * on the sound.
 */
using System;

namespace Cursed.sound {
    public class SoundIDs {

        /// <summary>
        /// These strings are what the factories below hand to the sound bank, so a renamed cue
        /// needs its constant changed here; each backslash is escaped in the literal.
        /// </summary>
        public const string GuitarFalseE = "guitar\\false_harmonics_e";
        public const string GuitarFalseFs = "guitar\\false_harmonics_fs";
        public const string GuitarFalseGs = "guitar\\false_harmonics_gs";
        public const string GuitarFalseAs = "guitar\\false_harmonics_as";
        public const string Guitar1E = "guitar\\notes_1_e";
        public const string Guitar1Fs = "guitar\\notes_1_fs";
        public const string Guitar1Gs = "guitar\\notes_1_gs";
        public const string Guitar1As = "guitar\\notes_1_as";
        public const string GuitarHarmonics13 = "guitar\\harmonic_1_3";
        public const string GuitarHarmonics46 = "guitar\\harmonic_4_6";
        public const string GuitarSlideDown2 = "guitar\\slide_down_2";
        public const string GuitarSlideDown3 = "guitar\\slide_down_3";
        public const string GuitarSlideDown4 = "guitar\\slide_down_4";
        public const string GuitarHarm23_7 = "guitar\\harm_x3_23_7";
        public const string GuitarChord234_2 = "guitar\\chord234_2";
        public const string GuitarChord234_3 = "guitar\\chord234_3";
        public const string GuitarChord234_4 = "guitar\\chord234_4";
        public const string GuitarScritch4 = "guitar\\scritche4";
        public const string GuitarScritch5 = "guitar\\scritche5";
        public const string GuitarScritch6 = "guitar\\scritche6";
        public const string GuitarGolpe1 = "guitar\\golpe1";
        public const string GuitarGolpe2 = "guitar\\golpe2";
        public const string GuitarGolpe3 = "guitar\\golpe3";
        public const string GuitarGolpe4 = "guitar\\golpe4";
        public const string GuitarGolpe5 = "guitar\\golpe5";
        public const string GuitarMuted234 = "guitar\\muted_234";
        public const string GuitarMuted432 = "guitar\\muted_432";
        public const string GuitarSlideUp3 = "guitar\\slideup_3";
        public const string GuitarSlideUp4 = "guitar\\slideup_4";
        public const string GuitarSlideUp5 = "guitar\\slideup_5";

        /// <summary>
        /// Every call returns a new object, so callers do not share one sound instance.
        /// </summary>
        public static Sound DoorOpen(CursedGame game) {
            return new SimpleSound(game.SoundBank, game.SoundManager, GuitarMuted432, 0.5f);
        }

        /// <summary>
        /// Differs from DoorOpen only in its cue.
        /// </summary>
        public static Sound DoorClose(CursedGame game) {
            return new SimpleSound(game.SoundBank, game.SoundManager, GuitarMuted234, 0.5f);
        }

        /// <summary>
        /// A new cue array is built on every call; the array length stated in the expression has to
        /// match the number of initialisers or it will not compile.
        /// </summary>
        public static Sound Spawn(CursedGame game) {
            return new VariableSound(game.SoundBank, game.SoundManager, new string[3] { GuitarSlideUp3, GuitarSlideUp4, GuitarSlideUp5 }, 0.25f, CursedGame.Random);
        }

        public static Sound LifeCast(CursedGame game) {
            return new VariableSound(game.SoundBank, game.SoundManager, new string[3] { GuitarChord234_2, GuitarChord234_3, GuitarChord234_4 }, 0.25f, CursedGame.Random);
        }

        public static Sound WoodCast(CursedGame game) {
            return new VariableSound(game.SoundBank, game.SoundManager, new string[3] { GuitarScritch4, GuitarScritch5, GuitarScritch6 }, 0.25f, CursedGame.Random);
        }

        public static Sound FamiliarSummon(CursedGame game) {
            return new SimpleSound(game.SoundBank, game.SoundManager, GuitarHarmonics13, 0.5f);
        }

        public static Sound FamiliarDismiss(CursedGame game) {
            return new SimpleSound(game.SoundBank, game.SoundManager, GuitarHarmonics46, 0.5f);
        }

        /// <summary>
        /// Four false-harmonic cues, one for each of the E, F sharp, G sharp and A sharp variants
        /// named above.
        /// </summary>
        public static Sound FamiliarBasicAttack(CursedGame game) {
            return new VariableSound(game.SoundBank, game.SoundManager, new string[4] { GuitarFalseE, GuitarFalseFs, GuitarFalseGs, GuitarFalseAs }, 0.25f, CursedGame.Random);
        }

        /// <summary>
        /// The only factory using 1f with a single fixed cue.
        /// </summary>
        public static Sound FamiliarSpinAttack(CursedGame game) {
            return new SimpleSound(game.SoundBank, game.SoundManager, GuitarHarm23_7, 1f);
        }

        /// <summary>
        /// Uses the same four-note pattern as the familiar's basic attack, with the plain note cues
        /// instead of the harmonics.
        /// </summary>
        public static Sound DemonHit(CursedGame game) {
            return new VariableSound(game.SoundBank, game.SoundManager, new string[4] { Guitar1E, Guitar1Fs, Guitar1Gs, Guitar1As }, 0.25f, CursedGame.Random);
        }

        public static Sound DemonDeath(CursedGame game) {
            return new VariableSound(game.SoundBank, game.SoundManager, new string[3] { GuitarSlideDown2, GuitarSlideDown3, GuitarSlideDown4 }, 0.5f, CursedGame.Random);
        }

        /// <summary>
        /// The largest set, with five cues, and 1f rather than the 0.25 or 0.5 used by the other
        /// variable sounds.
        /// </summary>
        public static Sound DruidHit(CursedGame game) {
            return new VariableSound(game.SoundBank, game.SoundManager, new string[5] { GuitarGolpe1, GuitarGolpe2, GuitarGolpe3, GuitarGolpe4, GuitarGolpe5 }, 1f, CursedGame.Random);
        }

    
    }
}
