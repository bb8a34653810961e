/*
 * Fills an IRepository with sample data and returns the first notebook it made. Every value is
 * built from caller-chosen concrete types, which is why each type parameter needs new(). The
 * method creates 66 notebooks, then adds twelve notes to the first one, then adds twelve named
 * connections that each join two of those notes. Each repository call is awaited before the next
 * one starts, so every write happens in that order. Notes are added before connections because a
 * connection refers to its notes only by their Id strings.
 */
using System;
using System.Threading.Tasks;
using ScatterNote.Data.Interfaces;

namespace ScatterNote.Data.Repositories
{
    /// <summary>
    /// Static holder so that MockRepositories can be called as an extension method on any
    /// IRepository.
    /// </summary>
    public static class RepositoryExtensions
    {
        /// <summary>
        /// The class, interface and new() constraints let the method build each entity with an
        /// object initializer and set the interface's properties directly. The caller supplies the
        /// concrete notebook, note and connection types that this repository stores.
        /// </summary>
        public static async Task<INotebook> MockRepositories<TNotebook, TNote, TConnection>(this IRepository repo)
            where TNotebook : class, INotebook, new()
            where TNote : class, INote, new()
            where TConnection : class, IConnection, new()
        {
            // Kept in a local because its Id is the notebook passed to every AddNote and
            // AddConnection call below. It is also the value returned. Color is written as three
            // space-separated numbers.
            var lotr = new TNotebook()
            {
                Name = "Lord of The Rings",
                Color = "0 0 64",
                Id = Guid.NewGuid().ToString()
            };
            // The Id is set locally from a new GUID before the call, so lotr.Id is known here
            // without reading anything back from the repository.
            await repo.AddNotebook(lotr);

            // Not kept in a variable, so no notes or connections are ever added to this notebook.
            await repo.AddNotebook(new TNotebook()
            {
                Name = "Breaking Bad",
                Color = "255 255 0",
                Id = Guid.NewGuid().ToString()
            });

            // Adds 64 more notebooks named "Stuff 0" through "Stuff 63", all with the same color,
            // for 66 notebooks in total.
            for (var i = 0; i < 64; i++)
            {
                await repo.AddNotebook(new TNotebook()
                {
                    Name = $"Stuff {i}",
                    Color = "255 255 255",
                    Id = Guid.NewGuid().ToString()
                });
            }

            // Each note is held in its own local because the connections further down read its Id.
            var bilbo = new TNote()
            {
                Name = "Bilbo",
                Description = "Thief from The Hobbit",
                Id = Guid.NewGuid().ToString()
            };
            // AddNote takes the Id of the parent notebook, not the notebook object itself. All
            // twelve notes go into lotr.
            await repo.AddNote(lotr.Id, bilbo);

            var gandalf = new TNote()
            {
                Name = "Gandalf",
                Description = "Wizard from the LotR universe",
                Id = Guid.NewGuid().ToString()
            };
            await repo.AddNote(lotr.Id, gandalf);

            // This description is much longer than the others.
            var frodo = new TNote()
            {
                Name = "Frodo",
                Description = "The Ringbearer in LotR asdf asdf asdf adsf adsf adsf adsf adfs adsf adsf adsf ads adsf adsf adfs adfs adsf adfs adfs adfs  derp adsafdafdafds asdfadsf adsf adsf ads adfs adfs adfs adfs adsf adfsadfsadfs adfs adfs adfs",
                Id = Guid.NewGuid().ToString()
            };
            await repo.AddNote(lotr.Id, frodo);

            var hobbit = new TNote()
            {
                Name = "Hobbit",
                Description = "A short race of humanoids",
                Id = Guid.NewGuid().ToString()
            };
            await repo.AddNote(lotr.Id, hobbit);

            var wizard = new TNote()
            {
                Name = "Wizard",
                Description = "Someone who can use magic",
                Id = Guid.NewGuid().ToString()
            };
            await repo.AddNote(lotr.Id, wizard);

            var ring = new TNote()
            {
                Name = "Ring",
                Description = "The One Ring",
                Id = Guid.NewGuid().ToString()
            };
            await repo.AddNote(lotr.Id, ring);

            var elrond = new TNote()
            {
                Name = "Elrond",
                Description = "An old elf dude played by Agent Smith",
                Id = Guid.NewGuid().ToString()
            };
            await repo.AddNote(lotr.Id, elrond);

            var legolas = new TNote()
            {
                Name = "Legolas",
                Description = "Orlando Bloom plays this character",
                Id = Guid.NewGuid().ToString()
            };
            await repo.AddNote(lotr.Id, legolas);

            var elf = new TNote()
            {
                Name = "Elf",
                Description = "Pointy-eared humanoids",
                Id = Guid.NewGuid().ToString()
            };
            await repo.AddNote(lotr.Id, elf);

            var gollum = new TNote()
            {
                Name = "Gollum",
                Description = "Nasty creature",
                Id = Guid.NewGuid().ToString()
            };
            await repo.AddNote(lotr.Id, gollum);

            var fellowship = new TNote()
            {
                Name = "The Fellowship",
                Description = "The Fellowship of the Ring",
                Id = Guid.NewGuid().ToString()
            };
            await repo.AddNote(lotr.Id, fellowship);
            
            // No connection below refers to this note, so it stays unlinked.
            var morgoth = new TNote()
            {
                Name = "Morgoth",
                Description = "Bad guy from the Silmarillion",
                Id = Guid.NewGuid().ToString()
            };
            await repo.AddNote(lotr.Id, morgoth);

            // Note1Id and Note2Id name the two ends of the link, and Name labels it. Here Bilbo is
            // the first end and Hobbit the second. Both notes already exist in lotr, because all
            // notes were added above.
            var connection = new TConnection()
            {
                Note1Id = bilbo.Id,
                Note2Id = hobbit.Id,
                Name = "Is A Young",
                Id = Guid.NewGuid().ToString()
            };
            // The connection is stored under the same notebook Id as the notes it joins.
            await repo.AddConnection(lotr.Id, connection);

            // One variable is reused for all twelve connections. Each time it is assigned a new
            // instance only after the previous one has been awaited into the repository, so no
            // stored object is changed afterwards.
            connection = new TConnection()
                {
                    Note1Id = bilbo.Id,
                    Note2Id = ring.Id,
                    Name = "Carried In The Hobbit",
                    Id = Guid.NewGuid().ToString()
                };
            await repo.AddConnection(lotr.Id, connection);

            connection = new TConnection()
                {
                    Note1Id = frodo.Id,
                    Note2Id = hobbit.Id,
                    Name = "Is An Old",
                    Id = Guid.NewGuid().ToString()
                };
            await repo.AddConnection(lotr.Id, connection);

            connection = new TConnection()
                {
                    Note1Id = frodo.Id,
                    Note2Id = fellowship.Id,
                    Name = "Main Member Of",
                    Id = Guid.NewGuid().ToString()
                };
            await repo.AddConnection(lotr.Id, connection);

            connection = new TConnection()
                {
                    Note1Id = frodo.Id,
                    Note2Id = ring.Id,
                    Name = "Carried In LOTR",
                    Id = Guid.NewGuid().ToString()
                };
            await repo.AddConnection(lotr.Id, connection);

            connection = new TConnection()
                {
                    Note1Id = gollum.Id,
                    Note2Id = ring.Id,
                    Name = "Stole",
                    Id = Guid.NewGuid().ToString()
                };
            // Ring is the second end of three connections: from Bilbo, from Frodo and from Gollum.
            await repo.AddConnection(lotr.Id, connection);

            connection = new TConnection()
                {
                    Note1Id = gandalf.Id,
                    Note2Id = wizard.Id,
                    Name = "Is A",
                    Id = Guid.NewGuid().ToString()
                };
            await repo.AddConnection(lotr.Id, connection);

            connection = new TConnection()
                {
                    Note1Id = gandalf.Id,
                    Note2Id = fellowship.Id,
                    Name = "Sometimes Member Of",
                    Id = Guid.NewGuid().ToString()
                };
            // The Fellowship note is likewise the second end of three connections: from Frodo,
            // from Gandalf and from Legolas.
            await repo.AddConnection(lotr.Id, connection);

            connection = new TConnection()
                {
                    Note1Id = elrond.Id,
                    Note2Id = wizard.Id,
                    Name = "Is Sort Of A",
                    Id = Guid.NewGuid().ToString()
                };
            await repo.AddConnection(lotr.Id, connection);

            connection = new TConnection()
                {
                    Note1Id = elrond.Id,
                    Note2Id = elf.Id,
                    Name = "Is A Wood Elf",
                    Id = Guid.NewGuid().ToString()
                };
            await repo.AddConnection(lotr.Id, connection);

            connection = new TConnection()
                {
                    Note1Id = legolas.Id,
                    Note2Id = elf.Id,
                    Name = "Is A Noldor",
                    Id = Guid.NewGuid().ToString()
                };
            await repo.AddConnection(lotr.Id, connection);

            connection = new TConnection()
                {
                    Note1Id = legolas.Id,
                    Note2Id = fellowship.Id,
                    Name = "Definitely A Member Of",
                    Id = Guid.NewGuid().ToString()
                };
            // This is the twelfth and last connection. Each note except Morgoth ends up in at
            // least one link.
            await repo.AddConnection(lotr.Id, connection);

            // Returns the same instance that was passed to AddNotebook, with its locally generated
            // Id, so the caller can look up its notes and connections.
            return lotr;
        }
    }
}
