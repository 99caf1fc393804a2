/*
 * Unit checks for the rules beneath the windows: reading licence answers, building the
 * registration seed, exporting and loading IBrainerDatabase, thumbnail sizes, PUID parsing,
 * genpuid output handling and release choice in PuidQuery. Tests that touch files make a Workspace
 * first, so they work on its files.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using Xunit;

namespace iBrainer.Tests
{
    public class RuleTests
    {
        [Fact]
        public void LicenceAnswerIsReadAndDamagedAnswerRefuses()
        {
            var valid = ZendatraReg.Load("<zendatra><status>VALID</status><remaining>2</remaining></zendatra>");
            Assert.Equal("VALID", valid.Status);
            Assert.Equal(2, valid.Remaining);
            // A cut-off answer gives the status INVALID instead of throwing.
            Assert.Equal("INVALID", ZendatraReg.Load("<zendatra><status>").Status);
        }

        [Fact]
        public void AuthorizeRefusesEmptyFieldWithoutAsking()
        {
            // No server answers here: asking would throw.
            Assert.False(ZendatraReg.Authorize("Ann Lee", "", "ABC-123"));
        }

        [Fact]
        public void SeedKeepsLettersAndDigitsUpToThirty()
        {
            Assert.Equal("ANNLEEANNEXAMPLECOM", ZendatraReg.generateSeed("Ann Lee", "ann@example.com"));
            // The seed is the letters and digits of the name, then of the e-mail, upper-cased and
            // cut to thirty. In this example, ANNABELLEMARIALEE is 17 characters, plus the first
            // 13 of ANNABELLEMARIAEXAMPLECOM, giving 30.
            Assert.Equal("ANNABELLEMARIALEEANNABELLEMARI", ZendatraReg.generateSeed("Annabelle Maria Lee", "annabelle.maria@example.com"));
        }

        [Fact]
        public void DatabaseExportsAndImportsXml()
        {
            new Workspace();
            var database = new IBrainerDatabase();
            // The ampersand in the title checks that export escapes it and import restores it.
            database["1-1-200"] = new Genpuid { Track = new GenTrack { Puid = "p", Title = "One & Only", Date = 2001 } };
            database.XmlSerialize();

            var imported = new IBrainerDatabase();
            imported.XmlDeserialize();
            Assert.Equal("One & Only", imported["1-1-200"].Track.Title);
            Assert.Equal(2001, imported["1-1-200"].Track.Date);
        }

        [Fact]
        public void DamagedDatabaseFileIsDeleted()
        {
            new Workspace();
            // An unclosed element makes the file unreadable. Deserialize must then leave the
            // database empty and delete the file.
            File.WriteAllText("Database.dat", "<ArrayOfEntry><Entry>");
            var database = new IBrainerDatabase();
            database.Deserialize();
            Assert.Empty(database);
            Assert.False(File.Exists("Database.dat"));
        }

        [Fact]
        public void ThumbnailKeepsAspectRatio()
        {
            var thumbnailer = new Thumbnailer();
            // The longer side becomes 128 and the other side scales by the same factor. So 512x256
            // halves to 128x64, and 200x300 gives 85x128 because 200*128/300 is 85.3. An
            // indexed-colour 300x200 image also gives 128x85.
            Assert.Equal(new Size(128, 64), thumbnailer.createThumbnail(new Bitmap(512, 256)).Size);
            Assert.Equal(new Size(85, 128), thumbnailer.createThumbnail(new Bitmap(200, 300)).Size);
            Assert.Equal(new Size(128, 85), thumbnailer.createThumbnail(new Bitmap(300, 200, System.Drawing.Imaging.PixelFormat.Format8bppIndexed)).Size);
        }

        [Fact]
        public void PuidThatIsNoGuidLeavesTrackPending()
        {
            // A PUID that does not parse as a GUID is dropped, and the track stays pending.
            var args = new GenpuidEventArgs("one.mp3", "no puid");
            Assert.Equal("", args.Puid);
            Assert.Equal("pending", args.Status);
        }

        [Fact]
        public void GenpuidOutputWithoutTrackIsBadFile()
        {
            new Workspace();
            var handler = new GenpuidHandler();
            // A shell script named genpuid.exe prints a result with no songs, which must give the
            // status badfile.
            File.WriteAllText("genpuid.exe", "#!/bin/sh\necho '<genpuid songs=\"0\"></genpuid>'\n");
            GenpuidEventArgs result = null;
            handler.OnGenerate += (s, e) => result = e;
            handler.Start("one.mp3", "1-1-200");
            Workspace.PumpUntil(() => result != null);
            Assert.Equal("badfile", result.Status);
        }

        [Fact]
        public void RepeatedPuidKeepsEachFilesOwnTrackID()
        {
            new Workspace();
            var query = new PuidQuery();
            var found = new List<PuidQueryArgs>();
            query.OnFirstTrackMatch += (s, e) => found.Add(e);
            var genpuid = new Genpuid { Track = new GenTrack() };
            // Both calls pass the same PUID and the same Genpuid object. Each event must still
            // carry its own file and track ID, and the second must still find the track.
            query.GetFirstMatchingTrack("one.mp3", Workspace.Puid("one.mp3"), genpuid, "1-1-200");
            query.GetFirstMatchingTrack("copy.mp3", Workspace.Puid("one.mp3"), genpuid, "4-4-200");
            Assert.Equal(new[] { "one.mp3 1-1-200", "copy.mp3 4-4-200" }, found.Select(e => e.Location + " " + e.TrackID));
            Assert.Equal("One Song", found[1].Track.GetTitle());
        }

        [Fact]
        public void AlbumFallsBackToAnyReleaseWhenNoAlbumOrSingle()
        {
            new Workspace();
            // Neither release is an album or a single, so GetOriginalAlbum gives null. GetAnyAlbum
            // returns the Live release even though the compilation is listed first.
            File.WriteAllText("MusicBrainz.xml", "<musicbrainz>" +
                "<release title='Hits' artist='Various Artists' type='Compilation'><track title='One' artist='Ann' puid='p' /></release>" +
                "<release title='Live' artist='Ann' type='Live'><track title='One' artist='Ann' puid='p' /></release></musicbrainz>");
            var query = new PuidQuery();
            query.GetFirstMatchingTrack("one.mp3", "p", new Genpuid { Track = new GenTrack() }, "1-1-200");
            Assert.Null(query.GetOriginalAlbum());
            Assert.Equal("Live", query.GetAnyAlbum().Release.GetTitle());
        }
    }
}
