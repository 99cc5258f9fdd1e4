/*
 * Checks with xUnit how DbConnectionString splits a connection string on semicolons into known
 * names, exposed as properties, plus other settings, and how ToString writes them back. The
 * expected strings put the known names first in the order Pwd, Uid, Server, Database and CharSet,
 * each ending in a semicolon. The other settings follow in input order. The last test feeds
 * ToString's output back in to check that parsing and writing agree.
 */
using EvleZo.DbConnectionControls;
using Xunit;

namespace EvleZo.Tests
{
    public class DbConnectionStringTests
    {
        [Fact]
        public void ParsesTheKnownNamesAndRebuildsTheString()
        {
            var connection = new DbConnectionString("Server=db1; Database=lab;Uid=op;Pwd=pw;CharSet=utf8;Port=3306");

            Assert.Equal("db1", connection.ServerAddress);
            Assert.Equal("lab", connection.DbName);
            Assert.Equal("op", connection.User);
            Assert.Equal("pw", connection.Password);
            Assert.Equal("utf8", connection.CharSet);
            // Port is not a known name, so it is written after CharSet. The space before Database
            // still lets it be read as DbName.
            Assert.Equal("Pwd=pw;Uid=op;Server=db1;Database=lab;CharSet=utf8;Port=3306;", connection.ToString());
        }

        [Fact]
        public void RepeatedKnownNameKeepsItsLastValue()
        {
            var connection = new DbConnectionString("Server=db1;Server=db2");

            Assert.Equal("db2", connection.ServerAddress);
        }

        [Fact]
        public void EqualsSignInsideAValueStays()
        {
            // Only the first equals sign separates the name from the value, so the value p=w stays
            // whole.
            var connection = new DbConnectionString("Pwd=p=w");

            Assert.Equal("p=w", connection.Password);
        }

        [Fact]
        public void EmptyPiecesAreSkipped()
        {
            var connection = new DbConnectionString("Server=db1;;Uid=op;");

            Assert.Equal("Uid=op;Server=db1;", connection.ToString());
        }

        [Fact]
        public void BarePieceIsKeptAndBlankPieceIsSkipped()
        {
            // Pooling has no equals sign but still comes back after the known names. The trailing
            // blank piece adds nothing.
            var connection = new DbConnectionString("Server=db1;Pooling;Database=lab; ");

            Assert.Equal("lab", connection.DbName);
            Assert.Equal("Server=db1;Database=lab;Pooling;", connection.ToString());
        }

        [Fact]
        public void UnknownSettingsAreDroppedWhenNotStored()
        {
            // With false as the second argument Port is not kept, so only the known setting is
            // written.
            var connection = new DbConnectionString("Server=db1;Port=3306", false);

            Assert.Equal("Server=db1;", connection.ToString());
        }

        [Fact]
        public void ToStringWritesKnownNamesInFixedOrderAndLeavesOutEmptyOnes()
        {
            var connection = new DbConnectionString
            {
                CharSet = "utf8",
                DbName = "lab",
                User = string.Empty,
                ServerAddress = "db1"
            };

            // User is an empty string and Password is never set, so neither Uid nor Pwd is
            // written.
            Assert.Equal("Server=db1;Database=lab;CharSet=utf8;", connection.ToString());
        }

        [Fact]
        public void TwoUnknownSettingsComeBackApartInInputOrder()
        {
            var connection = new DbConnectionString("Server=db1; Database=lab;Port=3306;Uid=op;Pwd=p=w;CharSet=utf8;Connect Timeout=30;;");

            Assert.Equal("Pwd=p=w;Uid=op;Server=db1;Database=lab;CharSet=utf8;Port=3306;Connect Timeout=30;", connection.ToString());
        }

        [Fact]
        public void RebuiltStringParsesBackToTheSameValues()
        {
            var original = new DbConnectionString("Database=lab;Port=3306;Uid=op;Pwd=p=w;Connect Timeout=30;Server=db1");

            // Parsing ToString's output again must give the same properties and the same string.
            var reread = new DbConnectionString(original.ToString());

            Assert.Equal(original.ServerAddress, reread.ServerAddress);
            Assert.Equal(original.DbName, reread.DbName);
            Assert.Equal(original.User, reread.User);
            Assert.Equal(original.Password, reread.Password);
            Assert.Equal(original.CharSet, reread.CharSet);
            Assert.Equal(original.ToString(), reread.ToString());
        }
    }
}
