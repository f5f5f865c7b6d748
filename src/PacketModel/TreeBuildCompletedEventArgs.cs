/*
 * Carries two Node references, an ESSID node and a radio node.
 */
namespace PacketModel
{
  public class TreeBuildCompletedEventArgs
  {
    private Node ItsEssidFilteredTreeBeforeFilteringNode;
    private Node ItsRadioFilteredRadioTreeBeforeFilteringNode;

    public Node ItsEssidNode { get; set; }
    public Node ItsRadioNode { get; set; }
  }
}
