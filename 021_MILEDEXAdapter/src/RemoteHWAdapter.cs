using System;
using System.Collections;
using MILEDEX.AdapterLibrary;
using MILEDEX.Commands;
using MILEDEX.TcpTunnel;

namespace MILEDEX.Adapter
{
  /// <summary>
  /// Each command gets a pending item keyed by a fresh id; the tunnel callback fills the item and
  /// the sender polls for it.
  /// </summary>
  public class RemoteHWAdapter : IHardwareAdapter
  {
    CommandTunnel theTunnel;
    int lastUsedId;
    ArrayList commandItems = new ArrayList();
    /*---------< enables remote Objects to return Commands >---------*/

    class CommandItem
    {
      public int ItemId;
      public Command theReturnedCommand = null;
    }

    /*---------< fill an existing CommandItem with returned Command >--------*/

    void theTunnel_OnCommand(Command aCommand, int itemID)
    {
      /* fill the command */
      lock (commandItems)
        foreach (CommandItem cmd in commandItems)
        {
          if (cmd.ItemId == itemID)
          {
            cmd.theReturnedCommand = aCommand;
            return;
          }
        }
      // A reply whose id has no pending item throws inside the tunnel callback rather than being
      // dropped.
      throw new ApplicationException("Command item not found");
    }
    /*---------< retrieve a filled command and delete the CommandItem >---*/

    Command GetReturnedCommand(int itemID)
    {
      lock (commandItems)
        for (int i = 0; i < commandItems.Count; ++i)
        {
          CommandItem cmd = commandItems[i] as CommandItem;
          if (cmd.ItemId == itemID)
          {
            // The item is removed only once a reply has arrived, so an unanswered id stays listed
            // and can still be filled by the callback.
            if (cmd.theReturnedCommand != null) // delete item
              commandItems.RemoveAt(i);
            return cmd.theReturnedCommand;
          }
        }
      return null;
    }
    /*---------< create a CommandItem and return its Id number >----------*/

    int CreateWaitingCommand()
    {
      CommandItem aCmd = new CommandItem();
      lock (commandItems)
      {
        // Ids start at zero and are taken under the list lock, so concurrent callers never share
        // one.
        aCmd.ItemId = lastUsedId++;
        commandItems.Add(aCmd);
      }
      return aCmd.ItemId;
    }
    /*---------< constructor >----------------------------------------*/

    public RemoteHWAdapter(string remoteHost)
    {
      theTunnel = new CommandTunnel(remoteHost);
      theTunnel.OnCommand = new OnCommandDelegate(theTunnel_OnCommand);
    }
    /*---------< destructor >-----------------------------------------*/

    ~RemoteHWAdapter()
    {
      theTunnel.Close();
    }

    public double DoubleFromDetector(uint counts)
    {
      // The same count scale as CoreAdapter: 1,500,000 counts give 0 and 3,000,000 give 5.
      return counts / 300000.0 - 5;
    }
    public void RunCommand(Command aCommand)
    {
      int itemID = CreateWaitingCommand();
      // Sends are serialised on the tunnel object, but the reply wait below happens outside this
      // lock, so several callers can wait at once.
      lock (theTunnel)
      {
        theTunnel.SendCommand(aCommand, itemID);
      }
      // Polls every 100 ms with no timeout; if no reply ever arrives this call never returns.
      while (true)
      {
        System.Threading.Thread.Sleep(100);
        Command returnedCommand = GetReturnedCommand(itemID);
        if (returnedCommand == null)  // no reply yet, so wait
          continue;
        aCommand.Assign(returnedCommand);
        break;
      }
    }
  }
}
