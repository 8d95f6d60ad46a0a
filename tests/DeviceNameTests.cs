using Struct_test;
using Xunit;
using 上位机控制程序1.Udp;

namespace 上位机控制程序1.Tests
{
    // Renaming a device (job 3) writes the name as MainPage1 does, into the 32-byte field that the
    // device then reports in its discovery reply, which Main_Table.addDeives reads back.
    public class DeviceNameTests
    {
        private static string Discovered(byte[] nameField)
        {
            Basic_information info = new Basic_information { Machine_Dname = nameField, Local_mac_address = new byte[6], Local_ip_address = new byte[4], Machine_model = new byte[16], Device_version = new byte[8] };
            byte[] reply = UDP_tool.StructToBytes(info);
            return Clipboard.BytestoString(((Basic_information)UDP_tool.BytesToStuct(reply, typeof(Basic_information))).Machine_Dname);
        }

        [Fact]
        public void A_new_name_comes_back_from_discovery_and_a_long_one_is_cut_on_whole_characters()
        {
            Assert.Equal("功放-Hall A", Discovered(Clipboard.getBytes4Str("功放-Hall A", 32)));

            string longName = new string('音', 11) + "x";   // 34 bytes in UTF-8
            string cut = Discovered(Clipboard.getBytes4Str(longName, 32));
            Assert.Equal(new string('音', 10), cut);
        }
    }
}
