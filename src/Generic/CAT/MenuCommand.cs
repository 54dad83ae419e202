/*
 * Menu parameter command contract, code EX, addressed by an int menu number. Read takes the menu
 * to query and returns its int parameter, while Set and Write take both menu and parameter, and
 * only Set returns bool. All six operations have sync and async forms.
 */
using RJCP.IO.Ports;
using System.Threading;
using System.Threading.Tasks;

namespace HamBook.Radios.Generic.CAT {
    public abstract class MenuCommand : Cat {
        // 現在のパラメータの設定
        public abstract bool Set(int menu, int parameter);

        // 現在のパラメータの設定
        public abstract Task<bool> SetAsync(int menu, int parameter, CancellationToken cancellation);

        // 現在のパラメータを読み込み
        public abstract int Read(int menu);

        // 現在のパラメータを読み込み
        public abstract Task<int> ReadAsync(int menu, CancellationToken cancellationToken);

        // 現在のパラメータを設定
        public abstract void Write(int menu, int parameter);

        // 現在のパラメータを設定
        public abstract Task WriteAsync(int menu, int parameter, CancellationToken cancellationToken);

        public MenuCommand(SerialPortStream serialPort) : base(serialPort) { }

        public override string Name => "EX";
        public override string Definition => "MENU";
    }
}
